/*
 * Code-behind for a large output pan panel that mirrors a surface object's routing, matrix mode
 * and time delay state into the view, and sends button presses back to that object as hardware
 * events. The host sets dependency properties such as Pan_State_Value, TimeDelaySwValue,
 * TimeDelayValue and TimeDelayUnitsValue. Their setters update the five routing indicator values,
 * a button label, element opacities and the delay text. Click handlers work the other way: each
 * builds a two-byte payload and calls HardwareEvent on the stored surface object, so that object
 * must be assigned through OutputPan_SurfaceObjectSV_Value before any click. The delay value and
 * units mode are cached in fields, so either delay setter can reformat the text using the other's
 * latest value.
 */
namespace MelriRa.GUIControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galritra.Objects;

    /// <summary>
    /// Interaction logic for OutputPanLarge.xaml
    /// </summary>
    public partial class OutputPanLarge : UserControl
    {
        /// <summary>
        /// Copy of OutputPan_SurfaceObjectSV_Value, kept by that property's setter. Every click
        /// handler calls a method on it, so a click that comes before it is assigned throws a
        /// NullReferenceException.
        /// </summary>
        private SurfaceObject m_SurfaceObj;
        private bool matrixModeValue = false;
        /// <summary>
        /// Delay units mode index. TimeDelayUnitsValue writes it, OnClickUnits cycles it from 0 to
        /// 3, and both delay setters pass it to ConvertDelayValueBasedOnMode.
        /// </summary>
        private int ModeVal = 0;
        private int r_Value = 0;
        private int timedelaySvvalue = 0;
        /// <summary>
        /// Last value given to TimeDelayValue. It is reused when the units mode changes, so the
        /// text can be reformatted without the value being set again.
        /// </summary>
        private double timedelayvalue = 0d;

        public OutputPanLarge()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty LCRValue_Property =
            DependencyProperty.Register(nameof(LCR_Value), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty LRValue_Property =
            DependencyProperty.Register(nameof(LR_Value), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty LValue_Property =
            DependencyProperty.Register(nameof(L_Value), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty RValue_Property =
            DependencyProperty.Register(nameof(R_Value), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty CValue_Property =
            DependencyProperty.Register(nameof(C_Value), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty Pan_State_Property =
            DependencyProperty.Register(nameof(Pan_State_Value), (typeof(int)), (typeof(OutputPanLarge)), new PropertyMetadata(0));

        public static readonly DependencyProperty MatrixModeValueProperty =
            DependencyProperty.Register(nameof(MatrixModeValue), (typeof(bool)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty OutputPan_SurfaceObj_Property =
            DependencyProperty.Register(nameof(OutputPan_SurfaceObjectSV_Value), (typeof(SurfaceObject)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty TimeDelaySwValue_Property =
            DependencyProperty.Register(nameof(TimeDelaySwValue), (typeof(int)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty TimeDelayValue_Property =
            DependencyProperty.Register(nameof(TimeDelayValue), (typeof(double)), (typeof(OutputPanLarge)));

        public static readonly DependencyProperty TimeDelayUnitsValue_Property =
            DependencyProperty.Register(nameof(TimeDelayUnitsValue), (typeof(ushort)), (typeof(OutputPanLarge)));

        public int C_Value
        {
            get
            {
                return (int)this.GetValue(CValue_Property);
            }

            set
            {
                this.SetValue(CValue_Property, value);
            }
        }

        public int LCR_Value
        {
            get
            {
                return (int)this.GetValue(LCRValue_Property);
            }

            set
            {
                this.SetValue(LCRValue_Property, value);
            }
        }

        public int LR_Value
        {
            get
            {
                return (int)this.GetValue(LRValue_Property);
            }

            set
            {
                this.SetValue(LRValue_Property, value);
            }
        }

        public int L_Value
        {
            get
            {
                return (int)this.GetValue(LValue_Property);
            }

            set
            {
                this.SetValue(LValue_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets Matrix mode value
        /// </summary>
        /// <value>Matrix mode value value</value>
        public bool MatrixModeValue
        {
            get
            {
                return (bool)this.GetValue(MatrixModeValueProperty);
            }

            set
            {
                this.SetValue(MatrixModeValueProperty, value);
                this.matrixModeValue = value;
                // Matrix mode hides the top button row and normal mode shows it. UpdateLayout then
                // runs a layout pass at once, so the collapsed space is given up before the setter
                // returns.
                if (this.matrixModeValue)
                {
                    this.stckTopButtons.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.stckTopButtons.Visibility = System.Windows.Visibility.Visible;
                }

                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Gets or sets surface Object SV values for uncontrolled pots as event triggers
        /// </summary>
        public SurfaceObject OutputPan_SurfaceObjectSV_Value
        {
            get
            {
                return (SurfaceObject)this.GetValue(OutputPan_SurfaceObj_Property);
            }

            set
            {
                this.SetValue(OutputPan_SurfaceObj_Property, value);
                this.m_SurfaceObj = value;
            }
        }

        public int R_Value
        {
            get
            {
                return (int)this.GetValue(RValue_Property);
            }

            set
            {
                this.SetValue(RValue_Property, value);
                this.r_Value = value;
            }
        }

        public int Pan_State_Value
        {
            get
            {
                return (int)this.GetValue(LeftRightControlLarge.Pan_State_Property);
            }

            set
            {
                this.SetValue(LeftRightControlLarge.Pan_State_Property, value);

                // The int is narrowed to short before the cast to the enum. Each case writes all
                // five indicator values as 0 or 1, so no earlier state survives, while a value
                // that matches no case leaves the indicators as they were. For example,
                // Route_C_and_L gives L_Value 1 and C_Value 1, with LCR, LR and R at 0.
                switch ((BaseObject.Pan_States)(short)value)
                {
                    case BaseObject.Pan_States.Pan_OFF:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_L:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 1;
                        this.R_Value = 0;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_R:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 1;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_L_and_R:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 1;
                        this.R_Value = 1;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_C:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 1;
                        break;

                    case BaseObject.Pan_States.Route_C_and_L:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 1;
                        this.R_Value = 0;
                        this.C_Value = 1;
                        break;

                    case BaseObject.Pan_States.Route_C_and_R:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 1;
                        this.C_Value = 1;
                        break;

                    case BaseObject.Pan_States.Route_C_and_R_and_L:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 1;
                        this.R_Value = 1;
                        this.C_Value = 1;
                        break;

                    case BaseObject.Pan_States.Route_LR:
                        this.LCR_Value = 0;
                        this.LR_Value = 1;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_LR_and_C:
                        this.LCR_Value = 0;
                        this.LR_Value = 1;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 1;
                        break;

                    // Combined LCR routing lights only the LCR indicator, not the separate L, C
                    // and R indicators.
                    case BaseObject.Pan_States.Route_LCR:
                        this.LCR_Value = 1;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 0;
                        break;

                    // Route_LR_LR clears every indicator, and Route_LR_LR_and_C below lights only
                    // C.
                    case BaseObject.Pan_States.Route_LR_LR:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_LR_LR_and_C:
                        this.LCR_Value = 0;
                        this.LR_Value = 0;
                        this.L_Value = 0;
                        this.R_Value = 0;
                        this.C_Value = 1;
                        break;
                }
            }
        }

        public int TimeDelaySwValue
        {
            get
            {
                return (int)this.GetValue(TimeDelaySwValue_Property);
            }
            set
            {
                this.SetValue(TimeDelaySwValue_Property, value);
                this.timedelaySvvalue = value;

                // Any positive switch value counts as ON. Zero or a negative value shows OFF and
                // fades the units button and the delay labels to 15 percent opacity, leaving them
                // in place.
                if (this.timedelaySvvalue > 0)
                {
                    this.btnDelayON.Content = "ON";
                    this.btnDelayUnits.Opacity = 1d;
                    this.lblDelayValue.Opacity = 1d;
                    this.lblText.Opacity = 1d;
                    this.lblDelayValueUnits.Opacity = 1d;
                }
                else
                {
                    this.btnDelayON.Content = "OFF";
                    this.btnDelayUnits.Opacity = 0.15;
                    this.lblDelayValue.Opacity = 0.15;
                    this.lblText.Opacity = 0.15;
                    this.lblDelayValueUnits.Opacity = 0.15;
                }
            }
        }

        public double TimeDelayValue
        {
            get
            {
                return (double)this.GetValue(TimeDelayValue_Property);
            }
            set
            {
                this.SetValue(TimeDelayValue_Property, value);
                this.timedelayvalue = value;
                // Formats the new value with the current units mode. The conversion fills Unit_val
                // through the ref parameter with the unit text shown beside the number.
                string Unit_val = "";
                var temp_val = BaseObject.ConvertDelayValueBasedOnMode((float)this.timedelayvalue, (ushort)this.ModeVal, ref Unit_val);
                this.lblDelayValue.Text = temp_val;
                this.lblDelayValueUnits.Text = Unit_val;

            }
        }
        public ushort TimeDelayUnitsValue
        {
            get
            {
                return (ushort)this.GetValue(TimeDelayUnitsValue_Property);
            }
            set
            {
                this.SetValue(TimeDelayUnitsValue_Property, value);
                // The new mode is stored before formatting, so the cached delay value is shown
                // again in the new units. If TimeDelayValue has never been set, the cached value
                // is 0.
                this.ModeVal = value;
                string Unit_val = "";
                var temp_val = BaseObject.ConvertDelayValueBasedOnMode((float)this.timedelayvalue, (ushort)this.ModeVal, ref Unit_val);
                this.lblDelayValue.Text = temp_val;
                this.lblDelayValueUnits.Text = Unit_val;
            }
        }

        private void OnClickC(object sender, RoutedEventArgs e)
        {
            // Marks the click handled so it stops bubbling to parent elements. It then sends a
            // two-byte payload of 1 and 0 as a press of the C routing button.
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_C);

        }

        private void OnClickDelayOn(object sender, RoutedEventArgs e)
        {
            // Sends the same press payload as OnClickC, as the delay on/off switch event. The
            // ON/OFF label changes only when TimeDelaySwValue is set.
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_DelaySw);

        }

        /// <summary>
        /// The L, LCR, LR and R handlers follow the same pattern and differ only in the hardware
        /// event id they send.
        /// </summary>
        private void OnClickL(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_L);

        }

        private void OnClickLCR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_LCR);

        }

        private void OnClickLR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_LR);

        }

        private void OnClickR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = 1;

            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_R);

        }

        private void OnClickUnits(object sender, RoutedEventArgs e)
        {
            // Advances the units mode and wraps after 3, giving the order 0, 1, 2, 3, 0. For
            // example, ModeVal 3 becomes 4, resets to 0, and 0 is sent as the first payload byte.
            this.ModeVal++;
            if (this.ModeVal > 3)
                this.ModeVal = 0;

            e.Handled = true;
            byte[] hwEventValue = new byte[2];
            hwEventValue[0] = (byte)this.ModeVal;

            // The delay labels are not reformatted here. They change when TimeDelayUnitsValue is
            // set, which also overwrites ModeVal.
            this.m_SurfaceObj.HardwareEvent(hwEventValue, BaseObject.HardwareEventIds.HardwarePanLeftRight_DelayUnitsSw);

        }
    }
}
