using System.Windows.Controls;

namespace Etype_MainSurface
{
    /// <summary>
    /// A row of sixteen bus or group boxes (Display_Box_1 to Display_Box_16).
    /// </summary>
    public partial class InfoBar16Control : UserControl
    {
        public InfoBar16Control()
        {
            InitializeComponent();
        }
    }
}
