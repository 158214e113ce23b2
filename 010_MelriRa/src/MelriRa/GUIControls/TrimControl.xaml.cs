using System.Windows;
using System.Windows.Controls;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for TrimControl.xaml: the output strip's small trim display, the output
    /// counterpart of InputGaincontrol. A touch on it opens the output trim window.
    /// </summary>
    public partial class TrimControl : UserControl
    {
        public static readonly DependencyProperty IsControlVisible_Property = DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(TrimControl));

        /// <summary>
        /// Hidden rather than Collapsed keeps the footprint, so neighbouring controls do not move
        /// when this display is switched off.
        /// </summary>
        public bool IsControlVisible_Value
        {
            get { return (bool)GetValue(IsControlVisible_Property); }
            set
            {
                SetValue(IsControlVisible_Property, value);
                if (value)
                    maincanvas.Visibility = Visibility.Visible;
                else
                    maincanvas.Visibility = Visibility.Hidden;
            }
        }

        public TrimControl()
        {
            InitializeComponent();
            IsControlVisible_Value = true;
        }

        /// <summary>
        /// Shows the recall-safe border, as the other strip controls' setSafeBorder do.
        /// </summary>
        public void setSafeBorder(bool IsSafeVisible)
        {
            InputTrimSafeBorder.Visibility = IsSafeVisible ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
