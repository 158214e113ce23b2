/*
 * Shows power-supply telemetry on the central screen and lets the user set the fan speed. Twelve
 * voltage rails are drawn as rolling 100-sample polylines, each with a numeric readout. The window
 * also shows the left console temperature, the right one when present, fan speeds in rpm, and a
 * slider whose value is sent to the power controller. Factory creates a single window on first use
 * and asks for power stats on every call. Data arrives through UpdateVoltage, which hands its UI
 * work to the dispatcher, and through the public properties. One byte rail index selects the same
 * rail in VoltageLists, PolyList and VoltageText, so those three lists must stay in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Etype_CentreSurface
{
    public partial class PowerControlWindow : Window
    {
        /// <summary>
        /// The single window handed out by Factory. Nothing in this class sets it back to null.
        /// </summary>
        private static PowerControlWindow instance;
        /// <summary>
        /// Chooses the unit the temperature setters format in. Temperature_MouseDown toggles it.
        /// </summary>
        private bool IsCelcius = true;
        /// <summary>
        /// Makes HasRightConsole apply its layout changes only once.
        /// </summary>
        private bool HasRight = false;
        private List<Polyline> PolyList;
        private float farenheit;
        private float Rightfarenheit;
        /// <summary>
        /// One rolling sample history per rail. UpdateVoltage caps each list at 100 entries.
        /// </summary>
        private List<List<double>> VoltageLists;
        private List<TextBox> VoltageText;
        private Galritra.Objects.DeviceManager MyDm;

        /// <summary>
        /// Sizes and places the window to fill the central screen, registers it in
        /// cdm.CentralWindows, then builds the three parallel rail lists.
        /// </summary>
        public PowerControlWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MyDm = cdm;
            cdm.CentralWindows.Add(this);

            Top = App.CentralTop;
            Left = App.CentralLeft;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            // The container is the screen height minus the notification bar, and its top margin
            // equals the bar height, so content starts just under the bar and still fits.
            MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight- Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            // Twelve histories, one per rail. The initial capacity of 100 matches the cap in
            // UpdateVoltage, so the lists do not grow as they fill.
            VoltageLists = new List<List<double>>();
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));
            VoltageLists.Add(new List<double>(100));

            // The order of these adds defines each rail's index, so VOLTAGE_P5VS1 is rail 0 and
            // VOLTAGE_N18V1 is rail 11. VoltageText below must follow the same order.
            PolyList = new List<Polyline>();                                    //making lists
            PolyList.Add(VOLTAGE_P5VS1);
            PolyList.Add(VOLTAGE_P13VB1);
            PolyList.Add(VOLTAGE_P13VA1);
            PolyList.Add(VOLTAGE_P19VA1);
            PolyList.Add(VOLTAGE_N19VB1);
            PolyList.Add(VOLTAGE_N19VA1);
            PolyList.Add(VOLTAGE_P12V1);
            PolyList.Add(VOLTAGE_N12V1);
            PolyList.Add(VOLTAGE_P19VB1);
            PolyList.Add(VOLTAGE_P3V3S1);
            PolyList.Add(VOLTAGE_P18V1);
            PolyList.Add(VOLTAGE_N18V1);

            // Same order as PolyList. VoltageName compares entries of this list by reference to
            // decide which readouts are negated.
            VoltageText = new List<TextBox>();
            VoltageText.Add(V5);
            VoltageText.Add(V13B);
            VoltageText.Add(V13A);
            VoltageText.Add(V19PA);
            VoltageText.Add(V19NB);
            VoltageText.Add(V19NA);
            VoltageText.Add(V12P);
            VoltageText.Add(V12N);
            VoltageText.Add(V19PB);
            VoltageText.Add(V3_3);
            VoltageText.Add(V18P);
            VoltageText.Add(V18N);

            #region Visibility issue
            // On a silver console only these four elements are collapsed. UpdateVoltage still
            // stores samples for those rails and still writes their text and polylines.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Silver)  //if silver set visibility of these values to collapsed
            {
                V3_3.Visibility = Visibility.Collapsed;
                V3_1.Visibility = Visibility.Collapsed;
                V12N1.Visibility = Visibility.Collapsed;
                V12N.Visibility = Visibility.Collapsed;
            }
            #endregion
        }

        /// <summary>
        /// The first call builds the window with the given arguments, and later calls ignore
        /// ScreenNumber and cdm. Every call asks for power stats through the static
        /// CentreSurfaceDm.DM rather than cdm, then activates the window.
        /// </summary>
        public static PowerControlWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new PowerControlWindow(ScreenNumber, cdm);
            }
            CentreSurfaceDm.DM.PowerControl.ReportPowerStats(true);
            instance.Activate();
            
            return instance;
        }

        #region Fan Slider
        public static readonly DependencyProperty FanPercent_Property = DependencyProperty.Register("FanPercent_String", typeof(string), typeof(PowerControlWindow));
        /// <summary>
        /// The slider works in percent, while the controller takes a byte from 0 to 255. For
        /// example, 50 shows "50 %" and sends 127.5 cast to 127, and 100 sends 255. FanSliderData
        /// receives the scaled value, not the percent.
        /// </summary>
        private void FanSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sliderName = (Slider)sender;
            double speed = sliderName.Value;
            FanPercent_String = speed.ToString("0") + " %";//speeds are sent in values from 0-255
            speed *= 2.55;
            CentreSurfaceDm.DM.PowerControl.SetFanSpeeds((byte)speed);
            CentreSurfaceDm.DM.PowerControl.FanSliderData = speed;
        }

        public string FanPercent_String
        {
            get { return (string)GetValue(FanPercent_Property); }
            set { SetValue(FanPercent_Property, value); }
        }
#endregion

        public string ConsoleTemp_String
        {
            get { return (string)GetValue(ConsoleTemp_Property); }
            set { SetValue(ConsoleTemp_Property, value); }
        }
        public static readonly DependencyProperty ConsoleTemp_Property = DependencyProperty.Register("ConsoleTemp_String", typeof(string), typeof(PowerControlWindow));

        /// <summary>
        /// The stored value is in Celsius, and the display string is rebuilt in the current unit.
        /// For example, 25 shows "25°C", or 25 × 1.8 + 32 = 77, shown as "77°F". Only assignments
        /// through this CLR setter refresh the string; a direct SetValue on the dependency property
        /// would not.
        /// </summary>
        public float ConsoleTemp_Value
        {
            get { return (float)GetValue(ConsoleTempValue_Property); }
            set
            {
                SetValue(ConsoleTempValue_Property, value);
                if (IsCelcius)
                {
                    ConsoleTemp_String = value.ToString("0.#") + "°C";
                }
                else
                {
                    farenheit = (float)((value * 1.8)) + 32;
                    ConsoleTemp_String = farenheit.ToString("0.#") + "°F";
                }
            }
        }
        public static readonly DependencyProperty ConsoleTempValue_Property = DependencyProperty.Register("ConsoleTemp_Value", typeof(float), typeof(PowerControlWindow));

        /// <summary>
        /// The setter appends " rpm", so callers pass the bare number: "1200" is stored as "1200
        /// rpm". Reading the value and assigning it back would append the suffix a second time.
        /// Fan2 to Fan4 and the four right-side fan properties below behave the same way.
        /// </summary>
        public string Fan1_String
        {
            get { return (string)GetValue(Fan1_Property); }
            set
            {
                value += " rpm";
                SetValue(Fan1_Property, value);
            }
        }
        public static readonly DependencyProperty Fan1_Property = DependencyProperty.Register("Fan1_String", typeof(string), typeof(PowerControlWindow));

        public string Fan2_String
        {
            get { return (string)GetValue(Fan2_Property); }
            set
            {
                value += " rpm";
                SetValue(Fan2_Property, value);
            }
        }
        public static readonly DependencyProperty Fan2_Property = DependencyProperty.Register("Fan2_String", typeof(string), typeof(PowerControlWindow));

        public string Fan3_String
        {
            get { return (string)GetValue(Fan3_Property); }
            set
            {
                value += " rpm";
                SetValue(Fan3_Property, value);
            }
        }
        public static readonly DependencyProperty Fan3_Property = DependencyProperty.Register("Fan3_String", typeof(string), typeof(PowerControlWindow));

        public string Fan4_String
        {
            get { return (string)GetValue(Fan4_Property); }
            set
            {
                value += " rpm";
                SetValue(Fan4_Property, value);
            }
        }
        public static readonly DependencyProperty Fan4_Property = DependencyProperty.Register("Fan4_String", typeof(string), typeof(PowerControlWindow));

        public string RightConsoleTemp_String
        {
            get { return (string)GetValue(RightConsoleTemp_Property); }
            set { SetValue(RightConsoleTemp_Property, value); }
        }
        public static readonly DependencyProperty RightConsoleTemp_Property = DependencyProperty.Register("RightConsoleTemp_String", typeof(string), typeof(PowerControlWindow));

        /// <summary>
        /// Mirrors ConsoleTemp_Value for the right console and uses the same IsCelcius flag, so
        /// both temperatures always show in the same unit.
        /// </summary>
        public float RightConsoleTemp_Value
        {
            get { return (float)GetValue(RightConsoleTempValue_Property); }
            set
            {
                SetValue(RightConsoleTempValue_Property, value);
                if (IsCelcius)
                {
                    RightConsoleTemp_String = value.ToString("0.#") + "°C";
                }
                else
                {
                    Rightfarenheit = (float)((value * 1.8)) + 32;
                    RightConsoleTemp_String = Rightfarenheit.ToString("0.#") + "°F";
                }
            }
        }
        public static readonly DependencyProperty RightConsoleTempValue_Property = DependencyProperty.Register("RightConsoleTemp_Value", typeof(float), typeof(PowerControlWindow));

        public string RightFan1_String
        {
            get { return (string)GetValue(RightFan1_Property); }
            set
            {
                value += " rpm";
                SetValue(RightFan1_Property, value);
            }
        }
        public static readonly DependencyProperty RightFan1_Property = DependencyProperty.Register("RightFan1_String", typeof(string), typeof(PowerControlWindow));

        public string RightFan2_String
        {
            get { return (string)GetValue(RightFan2_Property); }
            set
            {
                value += " rpm";
                SetValue(RightFan2_Property, value);
            }
        }
        public static readonly DependencyProperty RightFan2_Property = DependencyProperty.Register("RightFan2_String", typeof(string), typeof(PowerControlWindow));

        public string RightFan3_String
        {
            get { return (string)GetValue(RightFan3_Property); }
            set
            {
                value += " rpm";
                SetValue(RightFan3_Property, value);
            }
        }
        public static readonly DependencyProperty RightFan3_Property = DependencyProperty.Register("RightFan3_String", typeof(string), typeof(PowerControlWindow));

        public string RightFan4_String
        {
            get { return (string)GetValue(RightFan4_Property); }
            set
            {
                value += " rpm";
                SetValue(RightFan4_Property, value);
            }
        }
        public static readonly DependencyProperty RightFan4_Property = DependencyProperty.Register("RightFan4_String", typeof(string), typeof(PowerControlWindow));

        #region Voltage Smooth Lines
        /// <summary>
        /// Delegate used to marshal VoltageName onto the UI thread.
        /// </summary>
        private delegate void UpdateVolatgeNames(double val, byte voltage);
        /// <summary>
        /// Rails shown by V19NB, V19NA, V12N and V18N are stored as positive magnitudes and negated
        /// only for display. For example, 12.0 on rail 7 shows "-12 V". The polyline keeps the
        /// unsigned value.
        /// </summary>
        private void VoltageName(double value, byte Voltage)
        {
            if (VoltageText[Voltage] == this.V19NB || VoltageText[Voltage] == this.V19NA || VoltageText[Voltage] == this.V12N || VoltageText[Voltage] == this.V18N)                  //switch polarity of number to positive or negative
            {
                value *= -1;
            }
            string number = value.ToString("0.#") + " V";     //place into a textbox
            VoltageText[Voltage].Text = number;                 
        }

        private delegate void UpdatePolyLineThread(byte voltage);
        /// <summary>
        /// Rebuilds the whole polyline from the history on each call. X is the sample position from
        /// 0 to at most 99, so the oldest sample sits at the left, and Y is the raw stored value.
        /// Point is a struct, so each Add stores a separate copy of UpdatePoint.
        /// </summary>
        private void PolyLineUpdate(byte Voltage)
        {            
            PolyList[Voltage].Points.Clear();
            Point UpdatePoint= new Point();
            int number = 0;
            foreach (var lastValue in VoltageLists[Voltage])        //updates the voltages on the power screen
            {
                UpdatePoint.X = number;
                UpdatePoint.Y = lastValue;
                number++;
                PolyList[Voltage].Points.Add(UpdatePoint);
            }
        }

        /// <summary>
        /// Voltage must be a rail index from 0 to 11. The new sample is appended, and once the
        /// count passes 100 the oldest is removed, so the 101st sample pushes out the first. The
        /// text update is queued asynchronously, while the polyline redraw uses Invoke, so the
        /// caller waits until the redraw finishes.
        /// </summary>
        public void UpdateVoltage(byte Voltage, double Value)
        {
            VoltageLists[Voltage].Add(Value);
            if (VoltageLists[Voltage].Count > 100)
                VoltageLists[Voltage].RemoveAt(0);
            Dispatcher.BeginInvoke(new UpdateVolatgeNames(VoltageName), Value, Voltage);
            Dispatcher.Invoke(new UpdatePolyLineThread(PolyLineUpdate), Voltage);
        }
        #endregion 

        /// <summary>
        /// Flips the unit, then assigns each temperature to itself so its setter reformats the
        /// display string from the stored Celsius value.
        /// </summary>
        private void Temperature_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //this changes temp from Celcius to Farenheit when clicking the temp objects
            if (IsCelcius)
            {
                IsCelcius = false;
                ConsoleTemp_Value = ConsoleTemp_Value;
                RightConsoleTemp_Value = RightConsoleTemp_Value;
            }
            else
            {
                IsCelcius = true;
                ConsoleTemp_Value = ConsoleTemp_Value;
                RightConsoleTemp_Value = RightConsoleTemp_Value;
            }
        }

        #region Right Console Stuff
        /// <summary>
        /// The first call shows the right temperature readout, pulls the left one in with a right
        /// margin, and reveals fan readouts F5 to F8. Later calls do nothing.
        /// </summary>
        public void HasRightConsole()
        {
            if (!HasRight)
            {
                this.TemperatureVal_Right.Visibility = Visibility.Visible;  //sets right temp to visible and moves over left temp
                TemperatureVal.Margin = new Thickness(0, 0, 40, 0);

                F5.Visibility = Visibility.Visible;        //sets right fan to visible 
                F6.Visibility = Visibility.Visible;
                F7.Visibility = Visibility.Visible;
                F8.Visibility = Visibility.Visible;
                HasRight = true;
            }
        }
        #endregion

        private void PwrName_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Marks each key event routed here as handled, which stops it from routing any further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }

        private void V18P1_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
