/*
 * Draws the response curve of a low-frequency EQ band and shows its gain, frequency and Q as label
 * text. The frequency, gain and Q setters store the new value in a dependency property and a
 * private mirror field, copy it into the sections of eqd.eqdataLowBand, pass array1 to
 * eqd.CalcEQGraphicInd, and let DrawPointArray turn array1 into points of the polyline. The
 * frequency and gain setters each rebuild half of the indicator label from the cached hz_String
 * and db_String, so the label is complete only after both have run. The minimum and maximum
 * frequency setters instead go through CalcPolesAndZeros, which computes and plots its own curve.
 * A mouse-button handler sends a bypass toggle to the attached surface object, and the bypass
 * setter shows or hides the overlay.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MelriRa.GUIControls
{
    public partial class FXLSEQFilter : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Number of curve samples. array1 and eqd are sized from it in the constructor, and both
        /// draw methods loop over it while indexing array1, so it must not change after
        /// construction.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        /// <summary>
        /// Mirror of the bypass dependency property. The bypass setter maps 1 to showindicator true
        /// and any other value to false.
        /// </summary>
        private int LF_ByPassSV_value;
        /// <summary>
        /// Buffer passed to eqd.CalcEQGraphicInd and then read by the draw methods, one value per
        /// sample, each multiplied by a pixel scale.
        /// </summary>
        public float[] array1;
        /// <summary>
        /// Private mirrors of the dependency properties below. The calculation and label code read
        /// these fields, so they stay in step only when values come in through the CLR setters.
        /// </summary>
        private float LF_FreqSV_value;
        private float LF_FrequencyMaximumSV_value;
        private float LF_FrequencyMinimumSV_value;
        private float LF_GainSV_value;
        private float LF_QSV_value;
        /// <summary>
        /// Mirror of LF_ShelfSV_Value. LF_QSV_Value reads this field to decide whether Q appears in
        /// the label.
        /// </summary>
        private int LF_ShelfSV_value;
        /// <summary>
        /// EQ state for one band with the sections bell, hs and ls. The setters write into
        /// eqdataLowBand before each curve calculation.
        /// </summary>
        public EQDATA_Class eqd;
        /// <summary>
        /// Target of the hardware events sent by OnMouseDownOffLSBand. It is filled only by the
        /// LF_SurfaceObjectSV_Value setter.
        /// </summary>
        private Galritra.Objects.SurfaceObject m_SurfaceObj;
        /// <summary>
        /// Cached halves of the indicator label. The frequency setter writes hz_String, the gain
        /// setter writes db_String, and each rebuilds the label from both; string.Format renders a
        /// still-null half as empty.
        /// </summary>
        private string hz_String;
        private string db_String;
        /// <summary>
        /// True while the bypass value is 1. It is read by UpdateIndicator and by
        /// OnMouseDownOffLSBand to choose the byte it sends.
        /// </summary>
        private bool showindicator = true;

        #region DependancyProperties

        /// <summary>
        /// Bindings, styles and XAML attributes set these dependency properties through SetValue
        /// directly, so the side effects in the CLR setters below (mirror fields, curve redraw,
        /// label text) run only when code assigns the CLR properties.
        /// </summary>
        public static readonly DependencyProperty LF_ByPassSV_Property =
            DependencyProperty.Register("LF_ByPassSV_Value", typeof(int), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_FreqSV_Property =
            DependencyProperty.Register("LF_FreqSV_Value", typeof(float), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_FrequencyMaximumSV_Property =
            DependencyProperty.Register("LF_FrequencyMaximumSV_Value", typeof(float), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_FrequencyMinimumSV_Property =
            DependencyProperty.Register("LF_FrequencyMinimumSV_Value", typeof(float), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_GainSV_Property =
            DependencyProperty.Register("LF_GainSV_Value", typeof(float), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_QSV_Property =
            DependencyProperty.Register("LF_QSV_Value", typeof(float), typeof(FXLSEQFilter));

        public static readonly DependencyProperty LF_ShelfSV_Property =
            DependencyProperty.Register("LF_ShelfSV_Value", typeof(int), typeof(FXLSEQFilter));

        /// <summary>
        /// Registered under the name LF_SurfaceObjectSV_Value, which is the name XAML and bindings
        /// must use.
        /// </summary>
        public static readonly DependencyProperty LF_SurfaceObj_Property =
            DependencyProperty.Register("LF_SurfaceObjectSV_Value", typeof(Galritra.Objects.SurfaceObject),
                typeof(FXLSEQFilter));


        /// <summary>
        /// Visibility of Label On/Off
        /// </summary>
        public static readonly DependencyProperty Ls_Vis_Property = DependencyProperty.Register("Ls_Vis",
            typeof (Visibility),
            typeof (FXLSEQFilter));


        /// <summary>
        /// Label halves exposed as bindable properties: the gain setter writes LS_Db_String and the
        /// frequency setter writes LS_Hz_String.
        /// </summary>
        public static readonly DependencyProperty LS_Db_Property = DependencyProperty.Register("LS_Db_String",
            typeof (String),
            typeof (FXLSEQFilter));
        public static readonly DependencyProperty LS_Hz_Property = DependencyProperty.Register("LS_Hz_String",
            typeof (String),
            typeof (FXLSEQFilter));


        /// <summary>
        /// Defaults to false. When it is true, the storyboard with key VerticalViewStoryBoard is
        /// started by the setter and again on Loaded.
        /// </summary>
        public static readonly DependencyProperty VerticalView_Property = DependencyProperty.Register("VerticalView",
            typeof (Boolean),
            typeof (FXLSEQFilter),
            new FrameworkPropertyMetadata(false));

        #endregion

        /// <summary>
        /// Builds eqd with one band whose bell, hs and ls sections are seeded from the private
        /// mirrors. Frequency, gain and Q are still zero at this point; only ls.q is fixed at 1.
        /// </summary>
        public FXLSEQFilter()
        {
            // Must come before the LF_ShelfSV_Value assignment below, because that setter redraws
            // polyline and reads indicatorlabel.Content.
            InitializeComponent();
            array1 = new float[NUMBEROFPOINTS];
            // Stored defaults for the range mirrors; the minimum and maximum setters replace them.
            LF_FrequencyMinimumSV_value = 20.0f;
            LF_FrequencyMaximumSV_value = 200.0f;
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
            eqd.eqdataLowBand = new EQDATA_Class.EQ_DATA();
            eqd.eqdataLowBand.numbell = 1;
            eqd.eqdataLowBand.bell.bypass = 0;
            eqd.eqdataLowBand.bell.type = 5;
            eqd.eqdataLowBand.bell.freq = LF_FreqSV_value;
            eqd.eqdataLowBand.bell.boValidQInit = false;
            eqd.eqdataLowBand.bell.boValidGainInit = false;
            eqd.eqdataLowBand.bell.boValidFreqInit = false;
            eqd.eqdataLowBand.bell.gain = LF_GainSV_value;
            eqd.eqdataLowBand.bell.q = LF_QSV_value;
            eqd.eqdataLowBand.hs.bypass = 0;
            eqd.eqdataLowBand.hs.freq = LF_FreqSV_value;
            eqd.eqdataLowBand.hs.gain = LF_GainSV_value;
            eqd.eqdataLowBand.hs.q = LF_QSV_value;
            eqd.eqdataLowBand.ls.bypass = 0;
            eqd.eqdataLowBand.ls.freq = LF_FreqSV_value;
            eqd.eqdataLowBand.ls.gain = LF_GainSV_value;
            eqd.eqdataLowBand.ls.q = 1.0f;
            // Runs the shelf setter: bell and hs gains are zeroed, the first curve is computed and
            // drawn with the shelf scale, and PropertyChanged fires.
            LF_ShelfSV_Value = 1;
            Loaded += MainWindow_Loaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// XAML and bindings set VerticalView_Property without calling the setter, so the
        /// storyboard is also started here once the control has loaded. If the setter already ran
        /// with true, Begin is called a second time.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Get the animation defined in XAML.
            if (VerticalView)
            {
                // FindResource throws when the key is not found, so VerticalViewStoryBoard must be
                // defined in resources reachable from this control.
                var animation = FindResource("VerticalViewStoryBoard") as Storyboard;
                animation.Begin();
            }
        }

        public bool VerticalView
        {
            get { return (bool) GetValue(VerticalView_Property); }
            set
            {
                // Setting false only stores the value; it does not stop or reverse a storyboard
                // already started.
                SetValue(VerticalView_Property, value);
                if (value)
                {
                    // Get the animation defined in XAML.
                    var animation = FindResource("VerticalViewStoryBoard") as Storyboard;
                    animation.Begin();
                }
            }
        } // VerticalView boolean

        /// ValueString string to show for user
        public string ValueString { get; set; }

        /// <summary>
        /// Listeners are notified before the mirror and showindicator change. UpdateIndicator then
        /// hides the overlay for 1 and shows it for any other value, such as 0.
        /// </summary>
        public int LF_ByPassSV_Value
        {
            get { return (int) GetValue(LF_ByPassSV_Property); }
            set
            {
                SetValue(LF_ByPassSV_Property, value);
                NotifyUpdate("LF_ByPassSV_Value");
                LF_ByPassSV_value = value;
                if (LF_ByPassSV_value == 1)
                    showindicator = true;
                else
                    showindicator = false;
                UpdateIndicator();
            }
        }

        /// <summary>
        /// Writes the same frequency into all three sections and recomputes the curve, passing true
        /// when the shelf value is above 0. The text switches to kHz only above 1000: 2500 gives
        /// "2.5 kHz", while 1000 stays "1000.0 Hz".
        /// </summary>
        public float LF_FreqSV_Value
        {
            get { return (float) GetValue(LF_FreqSV_Property); }
            set
            {
                SetValue(LF_FreqSV_Property, value);
                LF_FreqSV_value = value;
                eqd.eqdataLowBand.bell.freq = LF_FreqSV_value;
                eqd.eqdataLowBand.hs.freq = LF_FreqSV_value;
                eqd.eqdataLowBand.ls.freq = LF_FreqSV_value;
                bool PolesAndZeros;
                if (LF_ShelfSV_Value > 0)
                    PolesAndZeros = true;
                else
                    PolesAndZeros = false;
                // The redraw must follow the calculation, since DrawPointArray plots whatever
                // array1 holds at that moment.
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20.0f, 20000.0f, NUMBEROFPOINTS, 0, 1, PolesAndZeros,
                    array1);
                DrawPointArray(array1);

                if (LF_FreqSV_value <= 1000.0f)
                    hz_String = string.Format("{0:0.0}", LF_FreqSV_value) + " Hz";
                else
                    hz_String = string.Format("{0:0.0}", LF_FreqSV_value/1000.0f) + " kHz";
                // Combines the cached gain text with the new frequency text, for example "6.0 dB
                // 2.5 kHz". ValueString keeps a copy of the same text.
                indicatorlabel.Content = string.Format("{0} {1}", db_String, hz_String);
                LS_Hz_String = hz_String;
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("LF_FreqSV_Value");
            }
        }


        public String LS_Db_String
        {
            get { return (String) GetValue(LS_Db_Property); }
            set { SetValue(LS_Db_Property, value); }
        }

        public String LS_Hz_String
        {
            get { return (String) GetValue(LS_Hz_Property); }
            set { SetValue(LS_Hz_Property, value); }
        }


        /// <summary>
        /// Does not go through eqd. CalcPolesAndZeros replaces the polyline points and the label
        /// text with its own curve, built from the current frequency, gain and Q mirrors.
        /// </summary>
        public float LF_FrequencyMaximumSV_Value
        {
            get { return (float) GetValue(LF_FrequencyMaximumSV_Property); }
            set
            {
                SetValue(LF_FrequencyMaximumSV_Property, value);
                NotifyUpdate("LF_FrequencyMaximumSV_Value");
                LF_FrequencyMaximumSV_value = value;
                CalcPolesAndZeros(LF_FreqSV_value, LF_GainSV_value, LF_QSV_value, false);
            }
        }

        /// <summary>
        /// Takes the same redraw path as the maximum setter.
        /// </summary>
        public float LF_FrequencyMinimumSV_Value
        {
            get { return (float) GetValue(LF_FrequencyMinimumSV_Property); }
            set
            {
                SetValue(LF_FrequencyMinimumSV_Property, value);
                NotifyUpdate("LF_FrequencyMinimumSV_Value");
                LF_FrequencyMinimumSV_value = value;
                CalcPolesAndZeros(LF_FreqSV_value, LF_GainSV_value, LF_QSV_value, false);
            }
        }


        /// <summary>
        /// Computes the curve with true whatever the shelf value is. The label moves to top 110 for
        /// gain 0 or above and to 50 for negative gain; a gain of 6 gives "6.0 dB".
        /// </summary>
        public float LF_GainSV_Value
        {
            get { return (float) GetValue(LF_GainSV_Property); }
            set
            {
                SetValue(LF_GainSV_Property, value);
                LF_GainSV_value = value;
                eqd.eqdataLowBand.bell.gain = LF_GainSV_value;
                eqd.eqdataLowBand.hs.gain = LF_GainSV_value;
                eqd.eqdataLowBand.ls.gain = LF_GainSV_value;
                bool PolesAndZeros = true;
                // Resetting bell and hs right after the three assignments means only ls carries
                // the new gain into the curve.
                eqd.eqdataLowBand.bell.gain = 0;
                eqd.eqdataLowBand.hs.gain = 0;
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20.0f, 20000.0f, NUMBEROFPOINTS, 0, 1, PolesAndZeros,
                    array1);
                DrawPointArray(array1);
                if (LF_GainSV_value >= 0)
                {
                    Canvas.SetTop(indicatorlabel, 110);
                }
                else
                {
                    Canvas.SetTop(indicatorlabel, 50);
                }

                NotifyUpdate("LF_GainSV_Value");
                db_String = string.Format("{0:0.0} dB", LF_GainSV_Value);
                indicatorlabel.Content = string.Format("{0} {1}", db_String, hz_String);
                LS_Db_String = db_String;
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        /// <summary>
        /// bell and hs take the new Q, while ls.q is held at 1.
        /// </summary>
        public float LF_QSV_Value
        {
            get { return (float) GetValue(LF_QSV_Property); }
            set
            {
                SetValue(LF_QSV_Property, value);
                LF_QSV_value = value;
                eqd.eqdataLowBand.bell.q = LF_QSV_value;
                eqd.eqdataLowBand.hs.q = LF_QSV_value;
                eqd.eqdataLowBand.ls.q = 1.0f;
                bool PolesAndZeros;
                if (LF_ShelfSV_Value > 0)
                    PolesAndZeros = true;
                else
                    PolesAndZeros = false;
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20.0f, 20000.0f, NUMBEROFPOINTS, 0, 1, PolesAndZeros,
                    array1);
                DrawPointArray(array1);
                NotifyUpdate("LF_QSV_Value");
                // With the shelf mirror at 0 or below, Q is appended with two decimals: gain 3,
                // frequency 1500 and Q 0.7 give "3.0 dB   1.5 kHz   0.70". Otherwise Q is left
                // out.
                if (LF_ShelfSV_value <= 0)
                {
                    if (LF_FreqSV_value <= 1000.0f)
                        indicatorlabel.Content =
                            (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                             string.Format("{0:0.0}", LF_FreqSV_value) + " Hz   " +
                             string.Format("{0:0.00}", LF_QSV_Value));
                    else indicatorlabel.Content =
                        (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                         string.Format("{0:0.0}", LF_FreqSV_value / 1000.0f) + " kHz   " +
                         string.Format("{0:0.00}", LF_QSV_Value));
                }
                else
                {
                    if (LF_FreqSV_value <= 1000.0f)
                        indicatorlabel.Content =
                            (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                             string.Format("{0:0.0}", LF_FreqSV_value) + " Hz   ");
                    else
                        indicatorlabel.Content =
                            (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                             string.Format("{0:0.0}", LF_FreqSV_value/1000.0f) + " kHz   ");
                }
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        /// <summary>
        /// Values above 0 zero the bell and hs gains and redraw with the shelf scale. Values of 0
        /// or below change no section data and leave the curve as it is.
        /// </summary>
        public int LF_ShelfSV_Value
        {
            get { return (int) GetValue(LF_ShelfSV_Property); }
            set
            {
                SetValue(LF_ShelfSV_Property, value);
                LF_ShelfSV_value = value;
                if (value > 0)
                {
                    eqd.eqdataLowBand.bell.gain = 0;
                    eqd.eqdataLowBand.hs.gain = 0;
                    bool PolesAndZeros = true;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20.0f, 20000.0f, NUMBEROFPOINTS, 0, 1,
                        PolesAndZeros,
                        array1);
                    DrawPointArray(array1);
                }
                NotifyUpdate("LF_ShelfSV_Value");
                // Copies whatever the label already shows; this setter does not rebuild the label
                // text.
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        public Galritra.Objects.SurfaceObject LF_SurfaceObjectSV_Value
        {
            get { return (Galritra.Objects.SurfaceObject) GetValue(LF_SurfaceObj_Property); }
            set
            {
                SetValue(LF_SurfaceObj_Property, value);
                // Kept in m_SurfaceObj as well, the field that the hardware event handler uses.
                m_SurfaceObj = value;
            }
        }

        public Visibility Ls_Vis
        {
            get { return (Visibility) GetValue(Ls_Vis_Property); }
            // Set by UpdateIndicator to follow the overlay's visibility.
            set { SetValue(Ls_Vis_Property, value); }
        }

        /// <summary>
        /// Maps array1 into a smaller frame. The 360 samples span 203 pixels starting at X 27, and
        /// each value v lands at Y 64 - (int)(v × 1.689), where 1.689 is 32/18 × 0.95.
        /// </summary>
        public void DrawPointArray1(float[] arr)
        {
            float area = 32.0F;
            float _pixel = (float) (area/18.0f*0.95);
            polyline.Points.Clear();
            var incer = (float) (203f/NUMBEROFPOINTS);
            var pos = new System.Windows.Point();

            for (int i = 0; i < NUMBEROFPOINTS; i++)
            {
                pos.X = 27.0f + (i*incer);

                var re = 32.0f + area + (-1)*(int) (array1[i]*_pixel);
                pos.Y = re;
                polyline.Points.Add(pos);
            }
            return;
        }
        /// <summary>
        /// X runs from 27 in steps of 323/360 ≈ 0.897, reaching about 349.1 at the last sample. Y
        /// is 99 minus the array1 value times a scale, truncated to int. With the shelf on, the
        /// scale is 67/18 × 0.95 ≈ 3.536, so 6 gives 99 - 21 = 78; with it off, the scale is 67/36
        /// × 0.98 ≈ 1.824, so 6 gives 89.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {
            float area = 67.0F;
            polyline.Points.Clear();
            float _pixel;
            if (LF_ShelfSV_Value > 0)
                _pixel = (float)(area / 18.0f * 0.95);
            else
                _pixel = (float)(area / 36.0f * 0.98);
            var incer = (float)(323f / NUMBEROFPOINTS);
            var pos = new Point();

            for (int i = 0; i < NUMBEROFPOINTS; i++)
            {
                if (pos.X >= 0)
                {
                    pos.X = 27.0f + (i * incer);
                    var re = 32.0f + area + (-1) * (int)(array1[i] * _pixel);
                    pos.Y = re;
                    polyline.Points.Add(pos);
                }
            }
            return;
        }

        /// <summary>
        /// Evaluates a second-order response at 331 log-spaced frequencies and draws it straight
        /// into polyline. re holds the roots of s² + b·d·c·s + c² and im the roots of s² + d·c·s +
        /// c², where c is the frequency and b the linear gain. The loops use only index 0 of the
        /// four-entry arrays.
        /// </summary>
        private void CalcPolesAndZeros(float freqval0, float gainval0, float qval0,
            bool filterval0)
        {
            var a = new double[4];
            var b = new double[4];
            var c = new double[4];
            var d = new double[4];

            double f0 = 0.0708602, f1 = 0.0011271, f2 = 0.482575;
            polyline.Points.Clear();

            var g = new float[4];
            g[0] = gainval0;
            g[1] = 0;
            g[2] = 0;
            g[3] = 0;
            var q = new float[4];
            q[0] = qval0*1000;
            q[1] = 128;
            q[2] = 128;
            q[3] = 12;
            var f = new float[4];
            f[0] = freqval0;
            f[1] = 0;
            f[2] = 0;
            f[3] = 0;

            var re = new double[4,4];
            var im = new double[4,4];
            int y1 = 0, y2 = 1, y3 = 2, y4 = 3;

            int i, j;
            for (i = 0; i < 1; i++)
            {
                // For gain 0 and Q 1 (q 1000), a = 1.1271 + 0.482575 = 1.609675. b = 10^(g/20)
                // converts dB to a linear factor, so 6 dB gives about 1.995. d = sinh(ln2/2 ×
                // a)/√b, which is about 0.587 in the gain-0 example.
                a[i] = f0*(double) Math.Abs(g[i]) + f1*q[i] + f2;
                b[i] = Math.Pow(10.0, g[i]/20.0f);
                c[i] = f[i];
                d[i] = 1/Math.Sqrt(b[i])*Math.Sinh(Math.Log(2.0)/2.0*a[i]);

                double lot = Math.Pow(b[i], 2) * Math.Pow(d[i], 2) * Math.Pow(c[i], 2);
                double lit = 4.0 * Math.Pow(c[i], 2);

                // Columns y1/y2 hold the real and imaginary parts of the first root, y3/y4 those
                // of the second. If 4c² exceeds (b·d·c)², the roots are complex: real part
                // -b·d·c/2 and imaginary parts ±√(4c² - (b·d·c)²)/2. Otherwise both roots are
                // real, (-b·d·c ± √(…))/2, with zero imaginary parts.
                re[i, y1] = (-b[i]*d[i]*c[i]);

                re[i, y3] = (re[i, y1]);

                if (lit > lot)
                {
                    re[i, y2] = Math.Sqrt(Math.Abs(lot - lit));
                    re[i, y4] = -re[i, y2];
                }
                else
                {
                    re[i, y2] = 0;
                    re[i, y4] = 0;
                    re[i, y1] = re[i, y1] + Math.Sqrt(lot - lit);
                    re[i, y3] = re[i, y3] - Math.Sqrt(lot - lit);
                }
                re[i, y1] = re[i, y1]/2.0;
                re[i, y3] = re[i, y3]/2.0;
                re[i, y2] = re[i, y2]/2.0;
                re[i, y4] = re[i, y4]/2.0;

                // Same root calculation without the factor b, stored in im.
                lot = Math.Pow(d[i], 2) * Math.Pow(c[i], 2);
                im[i, y1] = (-d[i]*c[i]);

                im[i, y3] = (im[i, y1]);
                if (lit > lot)
                {
                    im[i, y2] = Math.Sqrt(Math.Abs(lot - lit));
                    im[i, y4] = -im[i, y2];
                }
                else
                {
                    im[i, y2] = 0;
                    im[i, y4] = 0;
                    im[i, y1] = im[i, y1] + Math.Sqrt(lot - lit);
                    im[i, y3] = im[i, y3] - Math.Sqrt(lot - lit);
                }
                im[i, y1] = im[i, y1]/2.0;
                im[i, y3] = im[i, y3]/2.0;
                im[i, y2] = im[i, y2]/2.0;
                im[i, y4] = im[i, y4]/2.0;
            }
            double ymax = 10.0, sum, quot;

            sum = 1.0;
            quot = 1.0;
            var FreqAr = new double[4];
            var y = new double[331];
            var x = new double[331];
            // factor is 10^(1/100) to ten digits, so ymax starts at 10, takes 100 samples per
            // decade, and reaches about 19,953 at i = 330.
            double factor = 1.02329299228;

            FreqAr[0] = -1;
            FreqAr[1] = -1;
            FreqAr[2] = -1;
            FreqAr[3] = -1;
            int MAXdB = -100000;
            for (i = 0; i <= 330; i++)
            {
                for (j = 0; j < 1; j++)
                {
                    // The magnitude at frequency ymax is the product of the distances from point
                    // (0, ymax) to the re roots, divided by the same product for the im roots.
                    sum = sum*
                          Math.Sqrt(Math.Pow((re[j, y1]), 2) +
                                    Math.Pow((ymax - re[j, y2]), 2));
                    sum = sum*
                          Math.Sqrt(Math.Pow((re[j, y3]), 2) +
                                    Math.Pow((ymax - re[j, y4]), 2));

                    quot = quot*Math.Sqrt(Math.Pow((im[j, y1]), 2) +
                                          Math.Pow((ymax - im[j, y2]), 2));
                    quot = quot*Math.Sqrt(Math.Pow((im[j, y3]), 2) +
                                          Math.Pow((ymax - im[j, y4]), 2));
                }
                sum = 20.0*Math.Log10(sum/quot);
                // Negated and tripled because screen Y grows downward: +6 dB becomes -18 and is
                // plotted at -18 × 1.2 + 98 = 76.4. With gain 0, b is 1, both root pairs coincide,
                // and the line sits flat at Y 98.
                sum = -sum*3;
                y[i] = (int) sum;

                // MAXdB tracks the largest scaled value. FreqAr records the first sample index
                // whose frequency reaches each f entry, so entries whose f is 0 get index 0.
                if (y[i] >= MAXdB)
                    MAXdB = (int) y[i];
                if (FreqAr[0] == -1)
                    if (ymax >= f[0])
                        FreqAr[0] = i;
                if (FreqAr[1] == -1)
                    if (ymax >= f[1])
                        FreqAr[1] = i;
                if (FreqAr[2] == -1)
                    if (ymax >= f[2])
                        FreqAr[2] = i;
                if (FreqAr[3] == -1)
                    if (ymax >= f[3])
                        FreqAr[3] = i;

                // Reset because sum and quot are multiplicative accumulators for one frequency.
                sum = 1.0;
                quot = 1.0;
                x[i] = ymax;
                ymax = ymax*factor;
            }
            var v = new Point();
            // One pixel per sample, from X 25 to X 355.
            for (i = 0; i <= 330; i++)
            {
                v.X = i;
                v.X = v.X + 25;
                v.Y = y[i]*1.2 + 98;
                polyline.Points.Add(v);
            }
            var LFFreqval = freqval0;
            var mystring = LFFreqval.ToString();

            // Shows only the frequency as float.ToString renders it, followed by " Hz". The label
            // moves to top 34 for gain 0 or above and to 54 below.
            indicatorlabel.Content = string.Format("{0:0.##}", mystring) + " Hz";
            if (gainval0 >= 0)
                Canvas.SetTop(indicatorlabel, 34);
            else
                Canvas.SetTop(indicatorlabel, 54);
        }

        /// <summary>
        /// Raises PropertyChanged only when there are subscribers; callers pass the CLR property
        /// names.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Marks the routed event handled so it stops bubbling. The label drops Q, and the
        /// frequency stays in Hz here without the kHz switch the setters use.
        /// </summary>
        private void OnLowShelvLowBandChecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            indicatorlabel.Content = (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                                      string.Format("{0:0.0}", LF_FreqSV_value) + " Hz   ");
            ValueString = indicatorlabel.Content.ToString();
        }

        /// <summary>
        /// Builds the same label with Q appended to two decimals, for example "3.0 dB   150.0 Hz
        /// 0.70".
        /// </summary>
        private void OnLowShelvLowBandUnchecked(object sender, RoutedEventArgs e)
        {
            {
                e.Handled = true;
                indicatorlabel.Content = (string.Format("{0:0.0}", LF_GainSV_Value) + " dB   " +
                                          string.Format("{0:0.0}", LF_FreqSV_value) + " Hz   " +
                                          string.Format("{0:0.00}", LF_QSV_Value));
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        /// <summary>
        /// Sends a two-byte table with id HardwareEQ_LF. Byte 0 is 0 while the bypass value is 1
        /// and 1 otherwise; the second byte stays 0. m_SurfaceObj must have been set through
        /// LF_SurfaceObjectSV_Value before this runs.
        /// </summary>
        private void OnMouseDownOffLSBand(object sender, MouseButtonEventArgs e)
        {
            if (showindicator)
            {
                var changeTable = new byte[2];
                changeTable[0] = 0;
                m_SurfaceObj.HardwareEvent(changeTable, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF);
            }
            else
            {
                var changeTable = new byte[2];
                changeTable[0] = 1;
                m_SurfaceObj.HardwareEvent(changeTable, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF);
            }
        }

        /// <summary>
        /// Only marks the mouse event handled, which stops it from bubbling to ancestor elements.
        /// </summary>
        private void OnShowIndicator(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// When showindicator is true (bypass 1), OffOn gets green "ON" text but is hidden along
        /// with ScreenCanvas and Ls_Vis. When it is false, all three become visible and OffOn shows
        /// red "OFF".
        /// </summary>
        private void UpdateIndicator()
        {
            if (showindicator)
            {
                OffOn.Foreground = Brushes.GreenYellow;

                OffOn.Content = "ON";
                OffOn.Visibility = Visibility.Hidden;
                ScreenCanvas.Visibility = Visibility.Hidden;
                Ls_Vis = Visibility.Hidden;
            }
            else if (!showindicator)
            {
                ScreenCanvas.Visibility = Visibility.Visible;
                OffOn.Foreground = Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = Visibility.Visible;
                Ls_Vis = Visibility.Visible;
            }
        }
    }
}
