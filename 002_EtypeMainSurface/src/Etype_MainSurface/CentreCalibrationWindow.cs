using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// The window that the engineering debug panel's "Centre Cal" button opens (DebugWindow
    /// Centre_Cal_Click). Its view and logic are in neither copy of the main surface nor in the
    /// centre surface; the caller only places and shows it, so it is a plain window that says so.
    /// </summary>
    public class CentreCalibrationWindow : Window
    {
        public CentreCalibrationWindow()
        {
            Title = "Centre Calibration";
            Width = 320;
            Height = 120;
            Content = "Centre calibration is not available on this surface.";
        }
    }
}
