/*
 * WPF user control for one output bus strip. It shows a gain readout and level bar, dims itself
 * when the bus is off, and can swap its layout between left and right. Values arrive through
 * dependency properties, and their code-side setters also update the visuals. Button clicks become
 * two-byte hardware events sent to a SurfaceObject. Each event id is HwEvent plus a fixed offset
 * per button, so HwEvent and the surface object must both be set before the user clicks.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galritra;
using System.Windows.Controls;
using Galritra.Objects;

namespace MelriRa.GUIControls
{    
    /// <summary>
    /// Interaction logic for BusControlOutput.xaml
    /// </summary>
    public partial class BusControlOutput : UserControl
    {
        #region Members
        
        /// <summary>
        /// Each registered name ends in "_Value" and matches its wrapper property, so XAML bindings
        /// resolve by that name. None of these registrations gives a default value, so the getters
        /// start at 0, 0f or null.
        /// </summary>
        public static readonly DependencyProperty BusA_LeftEnable_Property = DependencyProperty.Register("BusA_LeftEnable_Value", typeof(int), typeof(BusControlOutput));
        public static readonly DependencyProperty BusA_LeftGainBarPosition_Property = DependencyProperty.Register("BusA_LeftGainBarPosition_Value", typeof(float), typeof(BusControlOutput));
        public static readonly DependencyProperty BusA_LeftGain_Property = DependencyProperty.Register("BusA_LeftGain_Value", typeof(float), typeof(BusControlOutput));
        public static readonly DependencyProperty BusA_LeftName_Property = DependencyProperty.Register("BusA_LeftName_Value", typeof(string), typeof(BusControlOutput));
        public static readonly DependencyProperty BusButton_LeftName_Property = DependencyProperty.Register("BusButton_LeftName_Value", typeof(string), typeof(BusControlOutput));
        public static readonly DependencyProperty BusA_LeftOn_Property = DependencyProperty.Register("BusA_LeftOn_Value", typeof(int), typeof(BusControlOutput));
        public static readonly DependencyProperty Bus_ButtonsLeft_Property = DependencyProperty.Register("Bus_ButtonsLeft_Value", typeof(int), typeof(BusControlOutput));
        /// <summary>
        /// Only this property has a change callback. It copies the new value into m_SurfaceObj, so
        /// a binding that sets the dependency property directly still updates the object the click
        /// handlers call.
        /// </summary>
        public static readonly DependencyProperty Bus_SurfaceObj_Property = DependencyProperty.Register("Bus_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(BusControlOutput), new PropertyMetadata(null, (d, e) => ((BusControlOutput)d).m_SurfaceObj = (SurfaceObject)e.NewValue));

        /// <summary>
        /// Base event id for this strip. The click handlers add offsets 0 to 7 to it, so it marks
        /// the start of a block of eight consecutive ids.
        /// </summary>
        private BaseObject.HardwareEventIds hwevent;
        private int localIndex;
        private int localmode;
        private SurfaceObject m_SurfaceObj;
        /// <summary>
        /// Copies of the last values written through the wrapper setters. The getters read the
        /// dependency properties instead, so these fields can differ from them, starting with these
        /// initial values against the registered defaults.
        /// </summary>
        private int busA_LeftEnable_Value = 1;
        private float busA_LeftGainBarPosition_Value = 0;
        private float busA_LeftGain_Value = 0;
        string busA_LeftName_Value = "";
        string busButton_LeftName_Value = "";
        private int busA_LeftOn_Value = 0;

        private int bus_ButtonsLeft_Value= 1;

#endregion

        public BusControlOutput()
        {
            InitializeComponent();
        }

        #region GettersAndSetters
        /// <summary>
        /// WPF bindings and XAML write through SetValue and skip this setter, so its extra work
        /// runs only when the property is assigned in code. The same holds for the other wrappers
        /// below.
        /// </summary>
        public int BusA_LeftEnable_Value
        {
            get
            {
                return (int)GetValue(BusA_LeftEnable_Property);
            }
            set
            {
                SetValue(BusA_LeftEnable_Property, value);
                busA_LeftEnable_Value = value;

            }
        }

        public float BusA_LeftGainBarPosition_Value
        {
            get
            {
                return (float)GetValue(BusA_LeftGainBarPosition_Property);
            }
            set
            {
                SetValue(BusA_LeftGainBarPosition_Property, value);
                busA_LeftGainBarPosition_Value = value;
            }
        }

        /// <summary>
        /// Setting the gain also updates the text label, the bar position and the hot-tip gradient
        /// offset. Gain is in the range -80 to 10, and -80 stands for silence.
        /// </summary>
        public float BusA_LeftGain_Value
        {
            get
            {
                return (float)GetValue(BusA_LeftGain_Property);
            }
            set
            {
                SetValue(BusA_LeftGain_Property, value);
                busA_LeftGain_Value = value;

                #region Text Value                
                if (busA_LeftGain_Value == -80)
                {
                    // The floor value shows as minus infinity instead of a number.
                    label1.Text = "-∞";
                }
                else
                {
                    // N1 rounds to one decimal with the culture's separator, for example -12.345
                    // becomes "-12.3". The next format receives a string, and strings do not
                    // implement IFormattable, so "0.##" leaves this text unchanged.
                    string s = busA_LeftGain_Value.ToString("N1", BaseObject.CultureNumberFormat);                    
                    label1.Text = string.Format(BaseObject.CultureNumberFormat, "{0:0.##}", s);

                }
                #endregion
                
                #region BarPosition
                // The bar is piecewise linear with breakpoints at -80, -40, -10 and 10, giving
                // positions 0, 28, 105 and 195. For example -25 gives 28 + 77*0.5 = 66.5, 0 gives
                // 105 + 90*0.5 = 150, and -60 gives 28*0.5 = 14. The value -40 falls in this first
                // branch and gives 28, the same as the branch below would.
                if (busA_LeftGain_Value >= -40 && busA_LeftGain_Value <=-10)
                {
                    BusA_LeftGainBarPosition_Value = (float)(28 + (77 * Math.Abs((40 + busA_LeftGain_Value) / 30)));
                }
                else if (busA_LeftGain_Value > -10 && busA_LeftGain_Value <= 10)
                    BusA_LeftGainBarPosition_Value = (float)(105 + (90 * Math.Abs((10 + busA_LeftGain_Value) / 20)));
                else if(busA_LeftGain_Value > -80 && busA_LeftGain_Value < -40)
                    BusA_LeftGainBarPosition_Value = (float)(0 + (28 * Math.Abs((80 + busA_LeftGain_Value) / 40)));
                else if (busA_LeftGain_Value == -80)
                    BusA_LeftGainBarPosition_Value =1;
               
                System.Console.WriteLine("AK BusA_LeftGainBarPosition_Value = {0} ", busA_LeftGain_Value);
                #endregion

                #region BarStyle   
                // Only positive gain moves the gradient stop, by 0.05 per dB plus one step. For
                // example 10 gives 0.55 and 0.5 gives 0.075.
                if (busA_LeftGain_Value > 0)
                {
                    hottipLeft.Offset = 0.05 * (busA_LeftGain_Value + 1);
                }
                else
                {
                    hottipLeft.Offset = 0;
                }
                #endregion

            }
        }

        public string BusA_LeftName_Value
        {
            get
            {
                return (string)GetValue(BusA_LeftName_Property);
            }
            set
            {
                SetValue(BusA_LeftName_Property, value);
                busA_LeftName_Value = value;
            }
        }

        public string BusButton_LeftName_Value
        {
            get
            {
                return (string)GetValue(BusButton_LeftName_Property);
            }
            set
            {
                SetValue(BusButton_LeftName_Property, value);
                busButton_LeftName_Value = value;
            }
        }

        public int BusA_LeftOn_Value
        {
            get
            {
                return (int)GetValue(BusA_LeftOn_Property);
            }
            set
            {
                SetValue(BusA_LeftOn_Property, value);
                busA_LeftOn_Value = value;
                // Any positive value shows the strip at full opacity, and zero or a negative value
                // dims it to a quarter.
                if (busA_LeftOn_Value > 0)
                    canvasBusControl.Opacity = 1;
                else
                    canvasBusControl.Opacity = 0.25;

            }
        }

        public int Bus_ButtonsLeft_Value
        {
            get
            {
                return (int)GetValue(Bus_ButtonsLeft_Property);
            }
            set
            {
                SetValue(Bus_ButtonsLeft_Property, value);
                bus_ButtonsLeft_Value = value;

                double y = 0;
                double x = 0;
                // Only the value 1 uses zero margins. Any other value moves the name panel 280 to
                // the right and the control canvas 520 to the left, which swaps their horizontal
                // placement.
                if (bus_ButtonsLeft_Value == 1)
                {
                    x = 0;
                    y = 0;
                    // x goes to the name panel and y to the canvas, despite the usual axis meaning
                    // of the letters.
                    StackPanelBusNames.Margin = new Thickness(x, 0, 0, 0);
                    canvasBusControl.Margin = new Thickness(y, 0, 0, 0);
                }
                else
                {
                    x = 280;
                    y = -520;
                    StackPanelBusNames.Margin = new Thickness(x, 0, 0, 0);
                    canvasBusControl.Margin = new Thickness(y, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Writes here set m_SurfaceObj directly as well as the dependency property it names.
        /// </summary>
        public SurfaceObject Bus_SurfaceObjectSV_Value
        {
            get
            {
                return (SurfaceObject)GetValue(BusControl.Bus_SurfaceObj_Property);
            }
            set
            {
                SetValue(BusControl.Bus_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }
        }

        public BaseObject.HardwareEventIds HwEvent
        {
            get { return hwevent; }
            set { hwevent = value; }
        }

        public int IndexControl
        {
            get
            {
                return localIndex;
            }

            set
            {
                localIndex = value;
            }
        }

        public int Mode
        {
            get
            {
                return localmode;
            }
            // Stores the mode, then passes it to LayoutButtons, whose cases are the OutputBusModes
            // values.
            set
            {
                localmode = value;
                LayoutButtons(localmode);
            }
        }

#endregion

#region EventHandlers
        /// <summary>
        /// Left On Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ClickLeftOn(object sender, RoutedEventArgs e)
        {
            // Each button handler marks the event handled so it does not bubble further. It then
            // sends a two-byte buffer whose first byte is 1. If m_SurfaceObj is still null, the
            // call throws.
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, HwEvent);
        }

        /// <summary>
        /// Left VCA Control Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ClickLeftVCACtrl(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            // Casting to UInt16 and back to the enum lets the offset be added. Left VCA is base+1,
            // and the other buttons use on/left +0, left source +2, PTG left +3, right on +4,
            // right VCA +5, right source +6 and PTG right +7.
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 1));
        }

        void ClickOnPTGLeft(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 3));
        }
        void ClickOnPTGRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 7));
        }

        /// <summary>
        /// This toggles the bus by sending the opposite of its current state, 0 when it is on and 1
        /// when it is off. It always uses EncoderSwEventID_LV04 instead of an id based on HwEvent,
        /// and unlike the other handlers it does not mark the event handled.
        /// </summary>
        void ClickOnTest(object sender, RoutedEventArgs e)
        {
            if (BusA_LeftOn_Value > 0)
            {
                Byte[] data = new Byte[2];
                data[0] = 0;
                m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.EncoderSwEventID_LV04);
            }
            else
            {
                Byte[] data = new Byte[2];
                data[0] = 1;
                m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.EncoderSwEventID_LV04);
            }
        }

        /// <summary>
        /// Right On Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ClickRightOn(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 4));
        }

        /// <summary>
        /// Right VCA Control Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ClickRightVCACtrl(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 5));
        }

        void OnMGClick(object sender, RoutedEventArgs e)
        {

        }
        void OnSBClick(object sender, RoutedEventArgs e)
        {

        }
        void OnMBClick(object sender, RoutedEventArgs e)
        {

        }
#endregion

        #region EventLogic
        void OnBDown(object sender, MouseButtonEventArgs e)
        {
        }    

        void OnBusCanvasUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point point = e.GetPosition(canvasBusControl);

            double offset = -11.0;
            double gain = offset;
            gain = (point.X);
        }

        void OnClickLeftSource(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            // Offset 2 from the base id is the left source button. Its right-hand twin below uses
            // offset 6, keeping a fixed gap of four between left and right.
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 2));
        }

        void OnClickRightSource(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] data = new Byte[2];
            data[0] = 1;
            m_SurfaceObj.HardwareEvent(data, ((BaseObject.HardwareEventIds)(UInt16)(HwEvent) + 6));
        }
        #endregion

        #region Methods
        /// <summary>
        /// layout
        /// </summary>
        private void LayoutButtons(int mode)
        {
            switch (mode)
            {
                case (int)BaseObject.OutputBusModes.MonoBus:
                    break;
                case (int)BaseObject.OutputBusModes.GControlMono:
                case (int)BaseObject.OutputBusModes.SBusMono:
                case (int)BaseObject.OutputBusModes.MBusMono:
                    break;
                case (int)BaseObject.OutputBusModes.StereoBus:
                    break;
                case (int)BaseObject.OutputBusModes.GControlStereo:
                    break;
            }

        }
        #endregion
    }
}
