/*
 * Displays power telemetry for the console: two temperature readouts, up to eight fan speeds, a
 * fan-speed slider and twelve voltage rails, each shown as a label and a rolling trace. Factory
 * keeps one window, creates it on first use and, on every call, asks the power controller to
 * report stats and brings the window forward. Callers push samples through UpdateVoltage, which
 * fills a 100-sample buffer per rail and then marshals the label and trace redraw to the UI
 * thread. Temperatures arrive in Celsius through the float properties, whose setters rebuild the
 * display string in °C or °F according to IsCelcius.
 */
namespace Etype_CentreSurface {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using CommonSys;
    using Globals;
    using Galritra.Objects;
    using System.Windows.Controls;
    using System.Windows.Shapes;

    public partial class PowerControlWindow : Window
    {
        /// <summary>
        /// The registered names match the CLR wrappers below. A binding or XAML setter writes
        /// through SetValue directly and skips those wrappers, so the " rpm" suffix and temperature
        /// formatting only happen when code assigns through the wrapper properties.
        /// </summary>
        public static readonly DependencyProperty ConsoleTemp_Property = DependencyProperty.Register("ConsoleTemp_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty ConsoleTempValue_Property = DependencyProperty.Register("ConsoleTemp_Value", typeof(float), typeof(PowerControlWindow));

        public static readonly DependencyProperty Fan1_Property = DependencyProperty.Register("Fan1_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty Fan2_Property = DependencyProperty.Register("Fan2_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty Fan3_Property = DependencyProperty.Register("Fan3_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty Fan4_Property = DependencyProperty.Register("Fan4_String", typeof(string), typeof(PowerControlWindow));

        public static readonly DependencyProperty RightConsoleTemp_Property = DependencyProperty.Register("RightConsoleTemp_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty RightConsoleTempValue_Property = DependencyProperty.Register("RightConsoleTemp_Value", typeof(float), typeof(PowerControlWindow));

        public static readonly DependencyProperty RightFan1_Property = DependencyProperty.Register("RightFan1_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty RightFan2_Property = DependencyProperty.Register("RightFan2_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty RightFan3_Property = DependencyProperty.Register("RightFan3_String", typeof(string), typeof(PowerControlWindow));
        public static readonly DependencyProperty RightFan4_Property = DependencyProperty.Register("RightFan4_String", typeof(string), typeof(PowerControlWindow));

        public static readonly DependencyProperty FanPercent_Property = DependencyProperty.Register("FanPercent_String", typeof(string), typeof(PowerControlWindow));

        /// <summary>
        /// Created by the first Factory call and returned by every later call.
        /// </summary>
        private static PowerControlWindow instance;

        /// <summary>
        /// PolyList, VoltageLists and VoltageText are indexed by the same rail number, 0 to 11, so
        /// their orders must stay aligned.
        /// </summary>
        private List<Polyline> PolyList;

        /// <summary>
        /// Chooses the unit used by both temperature setters; Temperature_MouseDown flips it.
        /// </summary>
        private bool IsCelcius = true;
        private float farenheit;
        private float Rightfarenheit;
        /// <summary>
        /// Guards HasRightConsole so its layout changes run once.
        /// </summary>
        private bool HasRight = false;

        /// <summary>
        /// One sample buffer per rail; UpdateVoltage caps each at 100 entries.
        /// </summary>
        private List<List<double>> VoltageLists;
        private List<TextBox> VoltageText;

        private Galritra.Objects.DeviceManager MyDm;

        /// <summary>
        /// These delegates let UpdateVoltage hand label and trace work to the window's Dispatcher.
        /// </summary>
        private delegate void UpdatePolyLineThread(Byte voltage);
        private delegate void UpdateVolatgeNames(double val, Byte voltage);

        public PowerControlWindow(int ScreenNumber, CentreSurfaceDm cdm) {
            this.InitializeComponent();

            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;

            this.MyDm = cdm;
            // Registers this window in the device manager's list of central windows.
            cdm.CentralWindows.Add(this);

            this.Top = (double)App.CentralTop;
            this.Left = (double)App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            // MetaContainer starts below the notification bar: its top margin equals the bar
            // height and its height is the screen height minus that bar.
            this.MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            this.MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new System.Windows.Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            // Capacity 100 matches the cap in UpdateVoltage, so the lists never need to grow past
            // it.
            this.VoltageLists = new List<List<double>>
            {
                //1
                new List<double>(100),
                //2
                new List<double>(100),
                //3
                new List<double>(100),
                //4
                new List<double>(100),
                //5
                new List<double>(100),
                //6
                new List<double>(100),
                //7
                new List<double>(100),
                //8
                new List<double>(100),
                //9
                new List<double>(100),
                //10
                new List<double>(100),
                //11
                new List<double>(100),
                //12
                new List<double>(100)
            };

            // This order fixes the rail index: VOLTAGE_P5VS1 is 0 and VOLTAGE_N18V1 is 11.
            this.PolyList = new List<System.Windows.Shapes.Polyline>
            {
                VOLTAGE_P5VS1,
                VOLTAGE_P13VB1,
                VOLTAGE_P13VA1,
                VOLTAGE_P19VA1,
                VOLTAGE_N19VB1,
                VOLTAGE_N19VA1,
                VOLTAGE_P12V1,
                VOLTAGE_N12V1,
                VOLTAGE_P19VB1,
                VOLTAGE_P3V3S1,
                VOLTAGE_P18V1,
                VOLTAGE_N18V1
            };

            // Same order as PolyList; entries 4, 5, 7 and 11 (V19NB, V19NA, V12N, V18N) have their
            // sign flipped in VoltageName.
            this.VoltageText = new List<TextBox>
            {
                this.V5,
                this.V13B,
                this.V13A,
                this.V19PA,
                this.V19NB,
                this.V19NA,
                this.V12P,
                this.V12N,
                this.V19PB,
                this.V3_3,
                this.V18P,
                this.V18N
            };

            // On this console type the 3.3 V and −12 V readouts are hidden; their buffers and
            // traces remain and UpdateVoltage still writes to them.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Type_E_FCC_SOTLAMP_CONSOLE)
            {
                V3_3.Visibility = Visibility.Hidden;
                V3_1.Visibility = Visibility.Hidden;

                V12N1.Visibility = Visibility.Hidden;
                V12N.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// ScreenNumber and cdm only matter on the first call; later calls return the existing
        /// window and ignore both arguments.
        /// </summary>
        public static PowerControlWindow Factory(int ScreenNumber, CentreSurfaceDm cdm) {
            if (instance == null) {
                instance = new PowerControlWindow(ScreenNumber, cdm);

            }

            // Goes through the static CentreSurfaceDm.DM rather than the cdm argument, and runs on
            // every call, not just on creation.
            CentreSurfaceDm.DM.PowerControl.ReportPowerStats(true);

            instance.Activate();

            return instance;
        }

        /// <summary>
        /// The slider value is shown as a rounded percentage and scaled by 2.55 before being sent;
        /// e.g. 50 shows "50 %" and becomes 127.5, which the byte cast truncates to 127, while 100
        /// becomes 255.
        /// </summary>
        private void FanSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            double fanspeed = ((Slider)sender).Value;
            
            this.FanPercent_String = fanspeed.ToString("0") + " %";

            fanspeed = fanspeed * 2.55;

            // set fan speed as byte percentage
            CentreSurfaceDm.DM.PowerControl.SetFanSpeeds((Byte)fanspeed);

            // Stores the scaled value (0 to 255 for 0 to 100 %), not the percentage shown.
            CentreSurfaceDm.DM.PowerControl.FanSliderData = fanspeed;
        }

#region++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++  data binding

        public string FanPercent_String {
            get {
                return (string)GetValue(FanPercent_Property);
            }
            set {
                SetValue(FanPercent_Property, value);
            }
        }

        public string ConsoleTemp_String {
            get {
                return (string)GetValue(ConsoleTemp_Property);
            }
            set {
                SetValue(ConsoleTemp_Property, value);
            }
        }

        /// <summary>
        /// The stored value is Celsius; the setter derives the text, e.g. 25 gives "25°C", or 25 ×
        /// 1.8 + 32 = 77 giving "77°F", with at most one decimal from "0.#".
        /// </summary>
        public float ConsoleTemp_Value {
            get {
                return (float)GetValue(ConsoleTempValue_Property);
            }
            set {
                SetValue(ConsoleTempValue_Property, value);

                if (IsCelcius) {
                    float temp = (float)value;
                    ConsoleTemp_String = temp.ToString("0.#") + "°C";
                }
                else {
                    farenheit = (float)(value * 1.8) + 32;
                    ConsoleTemp_String = farenheit.ToString("0.#") + "°F";
                }
            }
        }

        /// <summary>
        /// The setter appends " rpm" before storing, so the getter returns the suffixed text;
        /// writing that text back would add the suffix twice.
        /// </summary>
        public string Fan1_String {
            get {
                return (string)GetValue(Fan1_Property);
            }
            set {
                value += " rpm";
                SetValue(Fan1_Property, value);
            }
        }

        public string Fan2_String {
            get {
                return (string)GetValue(Fan2_Property);
            }
            set {
                value += " rpm";
                SetValue(Fan2_Property, value);
            }
        }

        public string Fan3_String {
            get {
                return (string)GetValue(Fan3_Property);
            }
            set {
                value += " rpm";
                SetValue(Fan3_Property, value);
            }
        }

        public string Fan4_String {
            get {
                return (string)GetValue(Fan4_Property);
            }
            set {
                value += " rpm";
                SetValue(Fan4_Property, value);
            }
        }


        public string RightConsoleTemp_String {
            get {
                return (string)GetValue(RightConsoleTemp_Property);
            }
            set {
                SetValue(RightConsoleTemp_Property, value);
            }
        }

        /// <summary>
        /// Same conversion as ConsoleTemp_Value, kept in its own Rightfarenheit field.
        /// </summary>
        public float RightConsoleTemp_Value {
            get {
                return (float)GetValue(RightConsoleTempValue_Property);
            }
            set {
                SetValue(RightConsoleTempValue_Property, value);

                if (IsCelcius) {
                    float temp = (float)value;
                    RightConsoleTemp_String = temp.ToString("0.#") + "°C";
                }
                else {
                    Rightfarenheit = (float)(value * 1.8) + 32;
                    RightConsoleTemp_String = Rightfarenheit.ToString("0.#") + "°F";
                }
            }
        }

        /// <summary>
        /// Right-hand fans follow the same " rpm" suffix rule as the left ones.
        /// </summary>
        public string RightFan1_String {
            get {
                return (string)GetValue(RightFan1_Property);
            }
            set {
                value += " rpm";
                SetValue(RightFan1_Property, value);
            }
        }

        public string RightFan2_String {
            get {
                return (string)GetValue(RightFan2_Property);
            }
            set {
                value += " rpm";
                SetValue(RightFan2_Property, value);
            }
        }

        public string RightFan3_String {
            get {
                return (string)GetValue(RightFan3_Property);
            }
            set {
                value += " rpm";
                SetValue(RightFan3_Property, value);
            }
        }

        public string RightFan4_String {
            get {
                return (string)GetValue(RightFan4_Property);
            }
            set {
                value += " rpm";
                SetValue(RightFan4_Property, value);
            }
        }

        #endregion

        #region ++++++++++++++++++++ 

        /// <summary>
        /// Negates the four negative rails before formatting, so a reading of 18.96 on V18N shows
        /// "-19 V"; the others show as received with one optional decimal.
        /// </summary>
        private void VoltageName(double value, byte Voltage) { 
            if (VoltageText[Voltage] == V19NB || VoltageText[Voltage] == V19NA || VoltageText[Voltage] == V12N || VoltageText[Voltage] == V18N)
                value = value * -1;

            string topval = value.ToString("0.#") + " V";
            VoltageText[Voltage].Text = topval;
        }

        /// <summary>
        /// Rebuilds the whole trace from the buffer each time: X is the sample index (0 to 99) and
        /// Y is the raw voltage with no scaling, so the newest sample sits at the right edge.
        /// </summary>
        private void PolyLineUpdate(Byte Voltage) {
            this.PolyList[Voltage].Points.Clear();

            // Point is a struct, so reusing p and adding it in the loop stores a separate copy for
            // each sample.
            System.Windows.Point p = new System.Windows.Point();

            int Count = 0;

            foreach (double i in VoltageLists[Voltage]) {
                p.X = Count;
                p.Y = i;
                Count++;
                PolyList[Voltage].Points.Add(p);
            }
        }

        /// <summary>
        /// Voltage must be 0 to 11, or the list indexers throw. The buffer is changed on the
        /// calling thread; the label update is queued asynchronously while the trace redraw uses
        /// Invoke, which blocks the caller until the UI thread has drawn it.
        /// </summary>
        public void UpdateVoltage(Byte Voltage, double Value) {
            VoltageLists[Voltage].Add(Value);
            // On the 101st sample the oldest entry is dropped, so the buffer holds the latest 100.
            if (VoltageLists[Voltage].Count > 100) {
                VoltageLists[Voltage].RemoveAt(0);
            }

            this.Dispatcher.BeginInvoke(new UpdateVolatgeNames(VoltageName), new object[] { Value, Voltage });

            this.Dispatcher.Invoke(new UpdatePolyLineThread(PolyLineUpdate), new object[] { Voltage });
        }

        /// <summary>
        /// Flips the unit, then assigns each temperature to itself so its setter regenerates the
        /// text in the new unit from the stored Celsius value.
        /// </summary>
        private void Temperature_MouseDown(object sender, MouseButtonEventArgs e) {
            if (IsCelcius) {
                IsCelcius = false;
                ConsoleTemp_Value = ConsoleTemp_Value;
                RightConsoleTemp_Value = RightConsoleTemp_Value;
            }
            else {
                IsCelcius = true;
                ConsoleTemp_Value = ConsoleTemp_Value;
                RightConsoleTemp_Value = RightConsoleTemp_Value;
            }
        }

        /// <summary>
        /// Shows the right-hand temperature and fans F5 to F8, and moves the left temperature in 40
        /// units from the right so both fit.
        /// </summary>
        public void HasRightConsole() {
            if (!HasRight) {
                this.TemperatureVal_Right.Visibility = Visibility.Visible;
                this.TemperatureVal.Margin = new System.Windows.Thickness(0, 0, 40, 0);

                this.F5.Visibility = Visibility.Visible;
                this.F6.Visibility = Visibility.Visible;
                this.F7.Visibility = Visibility.Visible;
                this.F8.Visibility = Visibility.Visible;

                HasRight = true;
            }
        }

        #endregion

        private void PwrName_MouseDown(object sender, MouseButtonEventArgs e) {
        }

        /// <summary>
        /// Marks every key event that reaches this handler as handled, so routing stops here.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e) {
            e.Handled = true;
        }

        private void V18P1_TextChanged(object sender, TextChangedEventArgs e) {

        }
    }
}
