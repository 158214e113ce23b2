/*
 * Displays one output bus channel: dependency properties receive enable, gain, label, name,
 * on-state and background values, and some of them restyle named elements of the XAML layout. Gain
 * drives a horizontal level bar, a numeric readout and the offset of a peak gradient stop through
 * a property-changed callback, so data bindings, which write the dependency property directly,
 * also update the visuals. The on-state and background properties act only inside their CLR
 * setters, so they restyle the control only when assigned from code. Private fields keep copies of
 * values written through setters, while every getter reads the dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for BusControlSmallOutput.xaml
    /// </summary>
    public partial class BusControlSmallOutput : UserControl
    {
        public BusControlSmallOutput()
        {
            InitializeComponent();
            // Fetched once, after InitializeComponent, so that the resource defined with the XAML
            // is available; FindResource throws if the key cannot be found. LCRBackground_Value
            // reuses this brush.
            lingradbrush = (LinearGradientBrush)(this.FindResource("LinGradNoColor"));
        }

        LinearGradientBrush lingradbrush;

        private int busA_LeftEnable_Value = 0;
        /// <summary>
        /// Registered without metadata, so a bound value changes only the dependency property; the
        /// private field is written only by the CLR setter.
        /// </summary>
        public static readonly DependencyProperty BusA_LeftEnable_Property = DependencyProperty.Register("BusA_LeftEnable_Value", typeof(int), typeof(MelriRa.GUIControls.BusControlSmallOutput));
        public int BusA_LeftEnable_Value
        {
            get { return (int)(GetValue(BusA_LeftEnable_Property)); }
            set
            {
                SetValue(BusA_LeftEnable_Property, value);
                busA_LeftEnable_Value = value;
            }
        }

        private float busA_LeftGainLabel_Value = 0;
        public static readonly DependencyProperty BusA_LeftGainLabel_Property = DependencyProperty.Register("BusA_LeftGainLabel_Value", typeof(float), typeof(MelriRa.GUIControls.BusControlSmallOutput));
        public float BusA_LeftGainLabel_Value
        {
            get { return (float)(GetValue(BusA_LeftGainLabel_Property)); }
            set
            {
                SetValue(BusA_LeftGainLabel_Property, value);
                busA_LeftGainLabel_Value = value;
            }
        }

        private float busA_LeftGain_Value = 0;
        /// <summary>
        /// Unlike the other registrations, this one has a default of 0 and a change callback, so
        /// values arriving through bindings still reach UpdateLeftGain.
        /// </summary>
        public static readonly DependencyProperty BusA_LeftGain_Property = DependencyProperty.Register("BusA_LeftGain_Value", typeof(float), typeof(MelriRa.GUIControls.BusControlSmallOutput), new PropertyMetadata(0f, OnBusA_LeftGainChanged));
        public float BusA_LeftGain_Value
        {
            get { return (float)(GetValue(BusA_LeftGain_Property)); }
            set
            {
                SetValue(BusA_LeftGain_Property, value);
                // SetValue already fires the callback when the value differs, so an assignment
                // from code runs UpdateLeftGain twice with the same value and gives the same
                // result.
                UpdateLeftGain(value);
            }
        }

        private static void OnBusA_LeftGainChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BusControlSmallOutput)d).UpdateLeftGain((float)e.NewValue);
        }

        /// <summary>
        /// Clamps gain at -80, with no upper limit, and then redraws the bar, the readout and the
        /// peak tip from the clamped value.
        /// </summary>
        private void UpdateLeftGain(float value)
        {
                busA_LeftGain_Value = value;

                if (busA_LeftGain_Value < -80)
                {
                    busA_LeftGain_Value = -80;
                }
                // Width grows 0.27 pixels per unit from 2.27 at -80; for example, a gain of 0
                // gives 2 + 81 × 0.27 = 23.87.
                barrect_Left.Width = 2f + (float)((busA_LeftGain_Value + (float)81) * .27);

                // -80 is the floor and is shown as minus infinity in a larger font.
                if (busA_LeftGain_Value == -80)
                {
                    txtblckVal.Text = "-∞";
                    txtblckVal.FontSize = (double)(18);
                }
                else
                {
                    txtblckVal.Text = busA_LeftGain_Value.ToString();
                    txtblckVal.FontSize = (double)(12);
                }
                //--- Do the VU Meter Peaked color here --------------------------------
                if (busA_LeftGain_Value > 0)
                {
                    // Only positive gain moves the gradient stop, by 0.05 per unit plus 0.05; for
                    // example, 3 gives 0.2 and 19 reaches 1.0.
                    hottipLeft.Offset = (double)(0.05 * (busA_LeftGain_Value + (float)1));
                }
                else
                {
                    hottipLeft.Offset = (double)((float)0);
                }
        }

        private string busA_LeftName_Value = "";
        public static readonly DependencyProperty BusA_LeftName_Property = DependencyProperty.Register("BusA_LeftName_Value", typeof(string), typeof(MelriRa.GUIControls.BusControlSmallOutput));
        public string BusA_LeftName_Value
        {
            get { return (string)(GetValue(BusA_LeftName_Property)); }
            set
            {
                SetValue(BusA_LeftName_Property, value);
                busA_LeftName_Value = value;
            }
        }

        private int busA_LeftOn_Value = 0;
        public static readonly DependencyProperty BusA_LeftOn_Property = DependencyProperty.Register("BusA_LeftOn_Value", typeof(int), typeof(MelriRa.GUIControls.BusControlSmallOutput));
        public int BusA_LeftOn_Value
        {
            get { return (int)(GetValue(BusA_LeftOn_Property)); }
            set
            {
                SetValue(BusA_LeftOn_Property, value);
                busA_LeftOn_Value = value;

                // Any positive value counts as on and gives a green border at full opacity; zero
                // or a negative value dims the canvas to 25% with a silver border.
                if (busA_LeftOn_Value > 0)
                {
                    borderControl.BorderBrush = (SolidColorBrush)(new SolidColorBrush(Color.FromRgb(80, 222, 102)));
                    canvasBusControlSmall.Opacity = 1;
                }
                else
                {
                    canvasBusControlSmall.Opacity = 0.25;
                    borderControl.BorderBrush = Brushes.Silver;
                }
            }
        }

        public static readonly DependencyProperty LCRBackground_Property = DependencyProperty.Register("LCRBackground_Value", typeof(int), typeof(MelriRa.GUIControls.BusControlSmallOutput));
        public int LCRBackground_Value
        {
            get { return (int)(GetValue(LCRBackground_Property)); }
            set
            {
                SetValue(LCRBackground_Property, value);

                // Only 1 applies the gradient; any other value leaves the current background in
                // place, so setting 1 and then 0 keeps the gradient.
                if (value == 1)
                {
                    canvasBusControlSmall.Background = (LinearGradientBrush)(lingradbrush);
                }
            }
        }
    }
}
