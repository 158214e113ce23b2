/*
 * Holds a single double, ShiftValue, as a dependency property so that markup and bindings can set
 * it; the code-behind only stores and returns it.
 */
namespace MelriRa.GUIControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for PanControl.xaml
    /// </summary>
    public partial class PanControl : UserControl
    {
        public PanControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so ShiftValue defaults to 0.0 and no callback runs here
        /// when it changes.
        /// </summary>
        public static readonly DependencyProperty ShiftProperty =
            DependencyProperty.Register(nameof(ShiftValue), (typeof(double)), (typeof(PanControl)));

        public double ShiftValue
        {
            get
            {
                return (double)this.GetValue(ShiftProperty);
            }

            set
            {
                this.SetValue(ShiftProperty, value);
            }
        }
    }
}
