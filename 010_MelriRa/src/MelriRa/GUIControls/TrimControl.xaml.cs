using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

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
            maincanvas.Children.Add(TrimSafeBorder);
        }

        /// <summary>
        /// The recall-safe border over the whole control, as InputGaincontrol's InputTrimSafeBorder
        /// (same size, red, hidden until the strip is safe).
        /// </summary>
        private readonly Border TrimSafeBorder = new Border { Width = 180, Height = 60, BorderBrush = Brushes.Red, BorderThickness = new Thickness(1), Visibility = Visibility.Hidden };

        /// <summary>
        /// Shows the recall-safe border, as the other strip controls' setSafeBorder do.
        /// </summary>
        public void setSafeBorder(bool IsSafeVisible)
        {
            TrimSafeBorder.Visibility = IsSafeVisible ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
