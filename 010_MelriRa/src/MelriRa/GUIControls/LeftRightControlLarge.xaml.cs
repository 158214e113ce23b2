/*
 * Shows a set of pan-routing buttons for a surface object and forwards each click to that object
 * as a hardware event. The owner assigns PanLeftRight_SurfaceObjectSV_Value, which also caches the
 * object in m_SurfaceObj for the click handlers. Setting Pan_State_Value decodes a
 * BaseObject.Pan_States value into six 0/1 flags, one per routing target. StereoChannelModeValue
 * chooses whether the LCR button or the LR_LR button is shown. The click handlers do not touch the
 * flags; the flags change only when Pan_State_Value is set again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galritra.Objects;

using System.Windows.Markup;


namespace MelriRa.GUIControls
{
    /// <summary>
    /// LeftRightControlLarge.xaml の相互作用ロジック
    /// </summary>
    public partial class LeftRightControlLarge : UserControl
    {
        /// <summary>
        /// Private flag properties, each holding 0 or 1 as written by the Pan_State_Value setter;
        /// several can be 1 at once, for example Route_C_and_L sets both L_Value and C_Value to 1.
        /// </summary>
        private static readonly DependencyProperty LCRValue_Property = DependencyProperty.Register("LCR_Value",                   typeof(int),  typeof(LeftRightControlLarge));
        private static readonly DependencyProperty LR_LR_Value_Property = DependencyProperty.Register("LR_LR_Value",              typeof(int),  typeof(LeftRightControlLarge));
        private static readonly DependencyProperty LRValue_Property = DependencyProperty.Register(      "LR_Value",                  typeof(int),  typeof(LeftRightControlLarge));
        private static readonly DependencyProperty LValue_Property = DependencyProperty.Register(        "L_Value",                   typeof(int),  typeof(LeftRightControlLarge));
        private static readonly DependencyProperty RValue_Property = DependencyProperty.Register(        "R_Value",                   typeof(int),  typeof(LeftRightControlLarge));
        private static readonly DependencyProperty CValue_Property = DependencyProperty.Register(        "C_Value",                   typeof(int),  typeof(LeftRightControlLarge));

        /// <summary>
        /// Public properties that the owner sets to configure the control: the stereo mode, the raw
        /// pan state and the surface object that receives clicks.
        /// </summary>
        public static readonly DependencyProperty StereoChannelModeValue_Property = DependencyProperty.Register("StereoChannelModeValue",  typeof(Boolean),  typeof(LeftRightControlLarge));
        public static readonly DependencyProperty Pan_State_Property = DependencyProperty.Register("Pan_State_Value",  typeof(int),  typeof(LeftRightControlLarge));
        public static readonly DependencyProperty PanLeftRight_SurfaceObj_Property = DependencyProperty.Register("PanLeftRight_SurfaceObjectSV_Value",  typeof(SurfaceObject),  typeof(LeftRightControlLarge));

        /// <summary>
        /// Copy of the surface object kept by the PanLeftRight_SurfaceObjectSV_Value setter; every
        /// click handler calls into it, so it must be assigned through that property before any
        /// button is clicked.
        /// </summary>
        private SurfaceObject m_SurfaceObj;

        public LeftRightControlLarge()
        {
            InitializeComponent();
        }

        public Boolean StereoChannelModeValue
        {
            get { return (Boolean)GetValue(StereoChannelModeValue_Property); }
            // The visibility switch runs only inside this setter, so the buttons follow the value
            // each time it is assigned through this property.
            set
            {
                SetValue(StereoChannelModeValue_Property, value);
                // True collapses btnLCR and shows Button_LR_LR; false does the reverse, so exactly
                // one of the two buttons is visible after each set.
                if (value)
                {
                    btnLCR.Visibility = System.Windows.Visibility.Collapsed;
                    Button_LR_LR.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    btnLCR.Visibility = System.Windows.Visibility.Visible;
                    Button_LR_LR.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        Int32 C_Value
        {
            get { return (Int32)GetValue(CValue_Property); }
            set { SetValue(CValue_Property, value); }
        }

        Int32 LCR_Value
        {
            get { return (Int32)GetValue(LCRValue_Property); }
            set { SetValue(LCRValue_Property, value); }
        }

        Int32 LR_Value
        {
            get { return (Int32)GetValue(LRValue_Property); }
            set { SetValue(LRValue_Property, value); }
        }

        Int32 LR_LR_Value
        {
            get { return (Int32)GetValue(LR_LR_Value_Property); }
            set { SetValue(LR_LR_Value_Property, value); }
        }

        /// <summary>
        /// The getter returns the raw stored state; the decoded flags are derived from it only when
        /// the setter runs.
        /// </summary>
        public Int32 Pan_State_Value
        {
            get { return (Int32)GetValue(Pan_State_Property); }
            set
            {
                // The raw value is stored before decoding, so the getter returns it even if it
                // matches no case below.
                SetValue(Pan_State_Property, value);

                // Each case writes all six flags, so no flag is left over from the previous state;
                // a value that matches no case leaves the flags as they were. Example:
                // Route_LR_and_C gives LR_Value 1 and C_Value 1, with L, R, LCR and LR_LR at 0.
                switch ((BaseObject.Pan_States)value)
                {
                    case BaseObject.Pan_States.Pan_OFF:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;
                    case BaseObject.Pan_States.Route_L:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 1;
                        R_Value = 0;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;
                    case BaseObject.Pan_States.Route_R:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 1;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;
                    case BaseObject.Pan_States.Route_L_and_R:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 1;
                        R_Value = 1;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_C:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 1;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_C_and_L:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 1;
                        R_Value = 0;
                        C_Value = 1;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_C_and_R:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 1;
                        C_Value = 1;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_C_and_R_and_L:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 1;
                        R_Value = 1;
                        C_Value = 1;
                        LR_LR_Value = 0;
                        break;

                    // LR is its own flag, separate from L and R: Route_LR sets LR_Value to 1 and
                    // leaves L_Value and R_Value at 0.
                    case BaseObject.Pan_States.Route_LR:
                        LCR_Value = 0;
                        LR_Value = 1;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_LR_and_C:
                        LCR_Value = 0;
                        LR_Value = 1;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 1;
                        LR_LR_Value = 0;
                        break;

                    // Route_LCR sets only LCR_Value, not L, C or R separately.
                    case BaseObject.Pan_States.Route_LCR:
                        LCR_Value = 1;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 0;
                        LR_LR_Value = 0;
                        break;

                    case BaseObject.Pan_States.Route_LR_LR:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 0;
                        LR_LR_Value = 1;
                        break;

                    // Route_LR_LR_and_C combines the LR_LR flag with the C flag, in the same way
                    // Route_LR_and_C combines LR with C.
                    case BaseObject.Pan_States.Route_LR_LR_and_C:
                        LCR_Value = 0;
                        LR_Value = 0;
                        L_Value = 0;
                        R_Value = 0;
                        C_Value = 1;
                        LR_LR_Value = 1;
                        break;

                }
            }
        }

        Int32 L_Value
        {
            get { return (Int32)GetValue(LValue_Property); }
            set { SetValue(LValue_Property, value); }
        }



        public SurfaceObject PanLeftRight_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(PanLeftRight_SurfaceObj_Property); }
            // The cached field is updated together with the dependency property so the click
            // handlers can reach the object directly.
            set { SetValue(PanLeftRight_SurfaceObj_Property, value); m_SurfaceObj = value; }
        }


        Int32 R_Value
        {
            get { return (Int32)GetValue(RValue_Property); }
            set { SetValue(RValue_Property, value); }
        }



        /// <summary>
        /// Marks the routed event handled so it goes no further, then sends a two-byte payload
        /// (first byte 1, second byte 0) with the C event id to the surface object; the other five
        /// handlers follow the same steps and differ only in the event id.
        /// </summary>
        private void OnClickC(object sender, RoutedEventArgs e)
        {
            e.Handled = true;            
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_C);
        }
        private void OnClickL(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_L);
        }
        /// <summary>
        /// The LCR button is collapsed while StereoChannelModeValue is true, so this handler can
        /// fire only when that value is false.
        /// </summary>
        private void OnClickLCR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_LCR);
        }
        private void OnClickLR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_LR);
        }
        /// <summary>
        /// Button_LR_LR is shown only while StereoChannelModeValue is true.
        /// </summary>
        private void OnClickLRLR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_LRLR);
        }
        private void OnClickR(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] data = new byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwarePanLeftRight_R);            
        }
    }
}
