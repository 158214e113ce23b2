/*
 * A WPF user control that draws the response curve of one equaliser band and shows its gain,
 * frequency and Q as text. Frequency, gain and Q arrive through dependency-property wrappers; each
 * setter mirrors the value into a private field and into the bell, high-shelf and low-shelf
 * records of eqd, has eqd fill array3, and redraws the polyline from it with DrawPointArray.
 * Setting the minimum or maximum frequency instead draws a curve computed locally by
 * CalcPolesAndZeros. The bypass property switches an ON/OFF overlay, and mouse clicks are
 * forwarded as hardware events to the SurfaceObject, which must be assigned first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Galritra.Objects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for EQ_HighMidBandFilter.xaml
    /// </summary>
    public partial class EQ_HighMidBandFilter : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Response values filled by eqd.CalcEQGraphicInd and plotted by DrawPointArray; its length
        /// is fixed in the constructor from NUMBEROFPOINTS.
        /// </summary>
        public float[] array3;
        /// <summary>
        /// DrawPointArray indexes array3 up to this count, so it must not grow past the array's
        /// length after construction; the CalcEQGraphicInd calls pass 360 as a literal instead of
        /// reading this field.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        /// <summary>
        /// Holds the bell, hs and ls records that the frequency, gain and Q setters write and
        /// CalcEQGraphicInd reads.
        /// </summary>
        public EQDATA_Class eqd;
        /// <summary>
        /// True renders the ON look in UpdateIndicator; set only from HMF_ByPassSV_Value.
        /// </summary>
        private bool showindicator = true;
        /// <summary>
        /// Seeds the private mirror fields directly, not the dependency properties, and gives the
        /// bell, hs and ls records the same frequency, gain and Q so later setters keep all three
        /// in step. Nothing is drawn here; the first frequency, gain or Q assignment draws the
        /// first curve.
        /// </summary>
        public EQ_HighMidBandFilter()
        {
            InitializeComponent();
            HMF_FrequencyMinimumSV_value = 400;
            HMF_FrequencyMaximumSV_value = 4000;
            HMF_GainSV_value = 18;
            HMF_QSV_value = 1;
            HMF_FreqSV_value = 400;
            array3 = new float[NUMBEROFPOINTS];
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
            eqd.eqdataHighMidBand = new EQDATA_Class.EQ_DATA();
            eqd.eqdataHighMidBand.numbell = 1;			//número de camps BELL
            eqd.eqdataHighMidBand.bell.bypass = 0;
            eqd.eqdataHighMidBand.bell.type = 5;
            eqd.eqdataHighMidBand.bell.freq = HMF_FreqSV_value;
            eqd.eqdataHighMidBand.bell.boValidQInit = false;
            eqd.eqdataHighMidBand.bell.boValidGainInit = false;
            eqd.eqdataHighMidBand.bell.boValidFreqInit = false;
            eqd.eqdataHighMidBand.bell.gain = HMF_GainSV_value;
            eqd.eqdataHighMidBand.bell.q = HMF_QSV_value;
            eqd.eqdataHighMidBand.hs.bypass = 0;
            eqd.eqdataHighMidBand.hs.freq = HMF_FreqSV_value;
            eqd.eqdataHighMidBand.hs.gain = HMF_GainSV_value;
            eqd.eqdataHighMidBand.hs.q = HMF_QSV_value;
            eqd.eqdataHighMidBand.ls.bypass = 0;
            eqd.eqdataHighMidBand.ls.freq = HMF_FreqSV_value;
            eqd.eqdataHighMidBand.ls.gain = HMF_GainSV_value;
            eqd.eqdataHighMidBand.ls.q = HMF_QSV_value;

        }

        /// <summary>
        /// Raised by NotifyUpdate with the wrapper's property name.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each registered name matches its CLR wrapper below; no metadata is given, so the
        /// defaults are 0 for the numbers and null for the SurfaceObject.
        /// </summary>
        public static readonly DependencyProperty HMF_ByPassSV_Property = DependencyProperty.Register("HMF_ByPassSV_Value",
        typeof(int), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_FreqSV_Property = DependencyProperty.Register("HMF_FreqSV_Value",
         typeof(float), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_FrequencyMaximumSV_Property = DependencyProperty.Register("HMF_FrequencyMaximumSV_Value",
        typeof(float), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_FrequencyMinimumSV_Property = DependencyProperty.Register("HMF_FrequencyMinimumSV_Value",
        typeof(float), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_GainSV_Property = DependencyProperty.Register("HMF_GainSV_Value",
        typeof(float), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_QSV_Property = DependencyProperty.Register("HMF_QSV_Value",
        typeof(float), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_ShelfSV_Property = DependencyProperty.Register("HMF_ShelfSV_Value",
        typeof(int), typeof(EQ_HighMidBandFilter));

        public static readonly DependencyProperty HMF_SurfaceObj_Property = DependencyProperty.Register("HMF_SurfaceObjectSV_Value",
                  typeof(SurfaceObject), typeof(EQ_HighMidBandFilter));

        /// <summary>
        /// A value of 1 selects the ON look and any other value the OFF overlay. PropertyChanged is
        /// raised before showindicator and the indicator change, so handlers run while the old
        /// overlay is still shown.
        /// </summary>
        public int HMF_ByPassSV_Value
        {
            get { return (int)GetValue(HMF_ByPassSV_Property); }
            set
            {
                SetValue(HMF_ByPassSV_Property, value);
                NotifyUpdate("HMF_ByPassSV_Value");
                HMF_ByPassSV_value = value;
                if (HMF_ByPassSV_value == 1) showindicator = true;
                else showindicator = false;
                UpdateIndicator();
            }
        }

        private int HMF_ByPassSV_value;

        public float HMF_FreqSV_Value
        {
            get { return (float)GetValue(HMF_FreqSV_Property); }
            set
            {
                SetValue(HMF_FreqSV_Property, value);
                HMF_FreqSV_value = value; // is Hz value of surface control - surface calculates log back to 20-20kHz window
                eqd.eqdataHighMidBand.bell.freq = HMF_FreqSV_value;
                eqd.eqdataHighMidBand.hs.freq = HMF_FreqSV_value;
                eqd.eqdataHighMidBand.ls.freq = HMF_FreqSV_value;
                Boolean flag1 = false;
                // Recomputes array3 from all three records, then the polyline is rebuilt from it.
                eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100.0F, 20.0F, 20000.0F, 360, 0, 3, flag1, array3);
                DrawPointArray(array3);
                // Below 1000 Hz the frequency shows in Hz, otherwise in kHz: 400 gives "400.0 Hz"
                // and 2500 gives "2.5 kHz". Gain and Q are read back from the dependency
                // properties, so with gain 18 and Q 1 set the text is "18.0 dB   2.5 kHz   1.00".
                if (HMF_FreqSV_value < 1000) indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0",BaseObject.CultureNumberFormat) + " dB   " + HMF_FreqSV_value.ToString("0.0", BaseObject.CultureNumberFormat) + " Hz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                else indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0", BaseObject.CultureNumberFormat) + " dB   " + (HMF_FreqSV_value /1000).ToString("0.0", BaseObject.CultureNumberFormat) + " kHz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                // ValueString copies the label text but raises no change notification of its own.
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("HMF_FreqSV_Value");
            }
        }

        /// <summary>
        /// CalcPolesAndZeros and the frequency part of the label read these mirror fields, while
        /// the CalcEQGraphicInd path reads the copies in eqd.
        /// </summary>
        private float HMF_FreqSV_value;

        public float HMF_FrequencyMaximumSV_Value
        {
            get { return (float)GetValue(HMF_FrequencyMaximumSV_Property); }
            set
            {
                SetValue(HMF_FrequencyMaximumSV_Property, value);
                NotifyUpdate("HMF_FrequencyMaximumSV_Value");
                HMF_FrequencyMaximumSV_value = value; // is Hz value of surface control - surface calculates log back to 20-20kHz window
                // Replaces the polyline and label with the locally computed curve, taking the
                // current frequency, gain and Q mirror fields.
                CalcPolesAndZeros(HMF_FreqSV_value, HMF_GainSV_value, HMF_QSV_value, false);
            }
        }

        public float HMF_FrequencyMaximumSV_value;

        public float HMF_FrequencyMinimumSV_Value
        {
            get { return (float)GetValue(HMF_FrequencyMinimumSV_Property); }
            set
            {
                SetValue(HMF_FrequencyMinimumSV_Property, value);
                NotifyUpdate("HMF_FrequencyMinimumSV_Value");
                HMF_FrequencyMinimumSV_value = value; // is Hz value of surface control - surface calculates log back to 20-20kHz window
                // Same redraw as for the maximum.
                CalcPolesAndZeros(HMF_FreqSV_value, HMF_GainSV_value, HMF_QSV_value, false);
            }
        }

        public float HMF_FrequencyMinimumSV_value;

        public float HMF_GainSV_Value
        {
            get { return (float)GetValue(HMF_GainSV_Property); }
            set
            {

                SetValue(HMF_GainSV_Property, value); 
                HMF_GainSV_value = value;
                eqd.eqdataHighMidBand.bell.gain = HMF_GainSV_value;
                eqd.eqdataHighMidBand.hs.gain = HMF_GainSV_value;
                eqd.eqdataHighMidBand.ls.gain = HMF_GainSV_value;
                Boolean flag1 = false;
                // The label sits at top 110 for zero or positive gain and at 50 for negative gain,
                // so -6 dB moves it to 50.
                if (HMF_GainSV_value >= 0) 
                {
                    Canvas.SetTop(indicatorlabel, 110); //change label position
                    
                }
                else 
                {
                    Canvas.SetTop(indicatorlabel, 50);  //change label position
                }
                eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100.0F, 20.0F, 20000.0F, 360, 0, 3, flag1, array3);
                DrawPointArray(array3);
                if (HMF_FreqSV_value < 1000) indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0", BaseObject.CultureNumberFormat) + " dB   " + HMF_FreqSV_value.ToString("0.0", BaseObject.CultureNumberFormat) + " Hz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                else indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0", BaseObject.CultureNumberFormat) + " dB   " 
                    + (HMF_FreqSV_value / 1000).ToString("0.0", BaseObject.CultureNumberFormat) + " kHz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("HMF_GainSV_Value");
            }
        }

        private float HMF_GainSV_value;

        public float HMF_QSV_Value
        {
            get { return (float)GetValue(HMF_QSV_Property); }
            set
            {
                SetValue(HMF_QSV_Property, value);
                // Same sequence as the frequency setter, with Q copied into all three records.
                HMF_QSV_value = value;
                eqd.eqdataHighMidBand.bell.q = HMF_QSV_value;
                eqd.eqdataHighMidBand.hs.q = HMF_QSV_value;
                eqd.eqdataHighMidBand.ls.q = HMF_QSV_value;
                Boolean flag1 = false;
                eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100.0F, 20.0F, 20000.0F, 360, 0, 3, flag1, array3);
                DrawPointArray(array3);
                if (HMF_FreqSV_value < 1000) indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0", BaseObject.CultureNumberFormat) + " dB   " + HMF_FreqSV_value.ToString("0.0", BaseObject.CultureNumberFormat) + " Hz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                else indicatorlabel.Content = HMF_GainSV_Value.ToString("0.0", BaseObject.CultureNumberFormat) + " dB   "
                   + (HMF_FreqSV_value / 1000).ToString("0.0", BaseObject.CultureNumberFormat) + " kHz   " + HMF_QSV_Value.ToString("0.00", BaseObject.CultureNumberFormat);
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("HMF_QSV_Value");
            }
        }

        private float HMF_QSV_value;

        public int HMF_ShelfSV_Value
        {
            get { return (int)GetValue(HMF_ShelfSV_Property); }
            set
            {
                SetValue(HMF_ShelfSV_Property, value);
                NotifyUpdate("HMF_ShelfSV_Value");
                // Only stores the value; nothing is recomputed or redrawn.
                HMF_ShelfSV_value = value;
            }   //0=none; 1=low; 2=shelf; 3=highcut/notch; 4=lowcut
        }

        private int HMF_ShelfSV_value;

        /// <summary>
        /// Both mouse handlers dereference m_SurfaceObj, so this must be set before either can run.
        /// </summary>
        public SurfaceObject HMF_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(HMF_SurfaceObj_Property); }
            set { SetValue(HMF_SurfaceObj_Property, value); m_SurfaceObj = value; }
        }

        private SurfaceObject m_SurfaceObj = null;

        /// <summary>
        /// X = 27 + i·323/360, so i = 0 gives 27 and i = 359 about 349.1, inside the 27–350 window
        /// tested below. Y = 99 − (int)(value·tScale) with tScale = 67/36·0.98 ≈ 1.824: a value of
        /// 18 gives 99 − 32 = 67 and 0 gives 99, so larger values sit higher on the canvas.
        /// </summary>
        public void DrawPointArray(Single[] arr)
        {
            var temphighmidbandwidth = (float)(67);
            polyline.Points.Clear();
            float tScale = (float)((temphighmidbandwidth / 36.0f) * 0.98);

            var XScale = (float)323/NUMBEROFPOINTS ;

            Point point;
            point = new Point();

                for (int i = 0; i < NUMBEROFPOINTS; i++)
                {
                    if (point.X >= 0)
                    {
                        point.X = 27 + i * (XScale);
                        var tempval = 32 + temphighmidbandwidth + (-1 * (int)(array3[i] * tScale));
                        point.Y = (double)tempval;
                        if (point.X <= 350)
                        {
                            if (point.X >= 27) polyline.Points.Add(point);
                        }
                    }
                }
        }

        /// <summary>
        /// Computes one second-order section's poles and zeros from frequency, gain and Q, sweeps
        /// 331 log-spaced frequencies, and replaces the polyline and label with the result. Only
        /// index 0 of the four-slot arrays is evaluated, since both inner loops stop at 1.
        /// </summary>
        private void CalcPolesAndZeros(float freqval0, float gainval0, float qval0, Boolean filterval0)
        {
            Double[] m_alpha = new Double[4];
            Double[] m_A = new Double[4];
            Double[] m_wc = new Double[4];
            Double[] m_aBW = new Double[4];

            //Common Equation Values
            Double c_a = 0.0708602;
            Double c_b = 0.0011271;
            Double c_c = 0.482575;

            // Cleared first so only this curve remains once its 331 points are added below.
            polyline.Points.Clear();

            Single[] gainval = new Single[4];
            gainval[0] = gainval0;
            gainval[1] = 0;
            gainval[2] = 0;
            gainval[3] = -16;

            Single[] qval = new Single[4];
            // Q enters the alpha formula scaled by 1000, so Q 1 contributes 1000·c_b ≈ 1.127.
            qval[0] = (qval0 * 1000);
            qval[1] = 128;
            qval[2] = 128;
            qval[3] = 128;

            Single[] freqval = new Single[4];   //BellW and Shelfs (gain=+-16dB)
            freqval[0] = freqval0;
            freqval[1] = 0;         //LowCut should be controlled with Value16 = 0 (not used)
            freqval[2] = 0;         //HighCut should be controlled with Value16 = 0 (not used)
            freqval[3] = 0;         //Notch should be controlled with Value16 = 0 (not used)

            Double[,] m_p = new Double[4, 4];
            Double[,] m_z = new Double[4, 4];

            int Pole_Sigma = 0;         //refer to EQ_GUI Module 1.4.1 DOC. - subindex aBW
            int Pole_OmegaPlus = 1;
            int Pole_OmegaMinus = 3;
            int Pole_Mix = 2;

            for (int i = 0; i < 1; i++)
            {
                // Worked example with gain 18 and Q 1: alpha ≈ 1.275 + 1.127 + 0.483 ≈ 2.885, A =
                // 10^(18/20) ≈ 7.943, and aBW = sinh(ln2/2·2.885)/√7.943 ≈ 1.175/2.818 ≈ 0.417.
                m_alpha[i] = c_a * System.Math.Abs(gainval[i]) + c_b * qval[i] + c_c;
                m_A[i] = System.Math.Pow(10.0, gainval[i] / 20);
                m_wc[i] = freqval[i];
                m_aBW[i] = (1.0 / System.Math.Sqrt(m_A[i])) * (System.Math.Sinh(((System.Math.Log(2)) / 2) * m_alpha[i]));

                //Poles and Zeros
                Double d12 = System.Math.Pow(m_A[i], 2.0) * System.Math.Pow(m_aBW[i], 2.0) * System.Math.Pow(m_wc[i], 2.0);
                // The poles are the roots of s² + A·aBW·wc·s + wc²: d12 is the squared linear
                // coefficient and d34 four times the constant, so d34 > d12 gives a complex pair
                // and otherwise two real roots; the halving below finishes the quadratic formula.
                Double d34 = 4.0 * System.Math.Pow(m_wc[i], 2.0);

                //Pole1,2 for sigma
                m_p[i, Pole_Sigma] = -m_A[i] * m_aBW[i] * m_wc[i];
                m_p[i, Pole_Mix] = m_p[i, Pole_Sigma];
                // In the example A·aBW ≈ 3.31, so d12 ≈ 10.96·wc² exceeds 4·wc² and the poles are
                // real.
                if (d34 > d12)
                {
                    m_p[i, Pole_OmegaPlus] = System.Math.Sqrt(System.Math.Abs(d12 - d34));
                    m_p[i, Pole_OmegaMinus] = -m_p[i, Pole_OmegaPlus];
                }
                else
                {
                    m_p[i, Pole_OmegaPlus] = 0.0;
                    m_p[i, Pole_OmegaMinus] = 0.0;
                    m_p[i, Pole_Sigma] += System.Math.Sqrt(d12 - d34);
                    m_p[i, Pole_Mix] -= System.Math.Sqrt(d12 - d34);
                }
                m_p[i, Pole_Sigma] /= 2;
                m_p[i, Pole_Mix] /= 2;
                m_p[i, Pole_OmegaPlus] /= 2;
                m_p[i, Pole_OmegaMinus] /= 2;

                // The zeros use the same quadratic without the factor A; in the example aBW² ≈
                // 0.17 < 4, so they form a complex pair.
                d12 = System.Math.Pow(m_aBW[i], 2.0) * System.Math.Pow(m_wc[i], 2.0);

                //Zero1,2 for sigma
                m_z[i, Pole_Sigma] = -m_aBW[i] * m_wc[i];
                m_z[i, Pole_Mix] = m_z[i, Pole_Sigma];
                if (d34 > d12)
                {
                    m_z[i, Pole_OmegaPlus] = System.Math.Sqrt(System.Math.Abs(d12 - d34));
                    m_z[i, Pole_OmegaMinus] = -m_z[i, Pole_OmegaPlus];
                }
                else
                {
                    m_z[i, Pole_OmegaPlus] = 0.0;
                    m_z[i, Pole_OmegaMinus] = 0.0;
                    m_z[i, Pole_Sigma] += System.Math.Sqrt(d12 - d34);
                    m_z[i, Pole_Mix] -= System.Math.Sqrt(d12 - d34);
                }
                m_z[i, Pole_Sigma] /= 2;
                m_z[i, Pole_Mix] /= 2;
                m_z[i, Pole_OmegaPlus] /= 2;
                m_z[i, Pole_OmegaMinus] /= 2;
            }

            Double w = 10;
            Double ma = 1.0;
            Double mb = 1.0;
            Double[] mfreq = new Double[4];
            Double[] dBpoints = new Double[331];
            Double[] freqpoint = new Double[331];
            // Each step multiplies w by 10^(1/100), so the 331 points run from 10 Hz to about
            // 19953 Hz at 100 points per decade.
            Double mratio = 1.02329299228;
            mfreq[0] = -1;
            mfreq[1] = -1;
            mfreq[2] = -1;
            mfreq[3] = -1;
            // dBmax keeps the largest truncated value; mfreq stores the first sweep index whose
            // frequency reaches each freqval entry, so entries holding 0 store index 0.
            int dBmax = -100000;
            for (int i = 0; i <= 330; i++)
            {
                for (int j = 0; j < 1; j++)
                {
                    // ma collects the distances from w to both poles and mb those to both zeros;
                    // their ratio is the reciprocal of the response magnitude.
                    ma *= System.Math.Sqrt(System.Math.Pow(m_p[j, Pole_Sigma], 2.0) + System.Math.Pow(w - m_p[j, Pole_OmegaPlus], 2.0));
                    ma *= System.Math.Sqrt(System.Math.Pow(m_p[j, Pole_Mix], 2.0) + System.Math.Pow(w - m_p[j, Pole_OmegaMinus], 2.0));
                    mb *= System.Math.Sqrt(System.Math.Pow(m_z[j, Pole_Sigma], 2.0) + System.Math.Pow(w - m_z[j, Pole_OmegaPlus], 2.0));
                    mb *= System.Math.Sqrt(System.Math.Pow(m_z[j, Pole_Mix], 2.0) + System.Math.Pow(w - m_z[j, Pole_OmegaMinus], 2.0));
                }
                ma = 20.0 * System.Math.Log10(ma / mb);		//convert to dB value
                // Negating turns the pole/zero ratio into the response in dB before it is tripled
                // and truncated to an integer.
                ma = -1 * ma * 3;							//*3 mormalizes to the amplifier gain
                dBpoints[i] = (int)ma;
                if (dBpoints[i] >= dBmax) dBmax = (int)dBpoints[i];

                if (mfreq[0] == -1 && w >= freqval[0]) mfreq[0] = i;
                if (mfreq[1] == -1 && w >= freqval[1]) mfreq[1] = i;
                if (mfreq[2] == -1 && w >= freqval[2]) mfreq[2] = i;
                if (mfreq[3] == -1 && w >= freqval[3]) mfreq[3] = i;
                // Reset so the next frequency starts a fresh product.
                ma = 1; mb = 1;
                freqpoint[i] = w;

                w *= mratio;
            }

            Point point0;
            point0 = new Point();
            //Graphic draw
            for (int i = 0; i <= 330; i++)
            {
                //Magnitude points
                point0.X = i;
                point0.X += 25;
                // A value of 0 maps to Y 98 and each unit moves the point 1.2 pixels, positive
                // values downward, so -54 gives 33.2; X runs from 25 to 355.
                point0.Y = ((int)(dBpoints[i])) * 1.2 + 98;
                polyline.Points.Add(point0);
            }

            //label
            if (freqval0 > 1000) 
            {
                // Above 1000 Hz the label shows kHz; exactly 1000 shows "1000 Hz" here, whereas
                // the setters switch to kHz at 1000. The "{0:0.##}" pattern is applied to a
                // string, so the text is the float's own ToString result, e.g. 2500 gives "2.5
                // kHz".
                float xpress = freqval0 / 1000;
                string name = xpress.ToString();
                indicatorlabel.Content = string.Format("{0:0.##}", name) + " kHz";
                
            }
            else 
            {
                float xpress = freqval0;
                string name = xpress.ToString();
                indicatorlabel.Content = string.Format("{0:0.##}", name) + " Hz";
            }
            // Same placement rule as the gain setter.
            if(gainval0 >= 0)Canvas.SetTop(indicatorlabel, 110);
            else Canvas.SetTop(indicatorlabel, 50);
        }

        #region window text
        /// <summary>
        /// Last text shown by the frequency, gain or Q setters.
        /// </summary>
        public string ValueString
        {
            get;
            set;
        }
        /// <summary>
        /// Raises PropertyChanged for the given wrapper name only when something has subscribed.
        /// </summary>
        private void NotifyUpdate(String fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
        #endregion

        /// <summary>
        /// Sends a two-byte buffer with the first byte 1 to the surface object under the HMF
        /// hardware event id; the mouse event is not marked handled, so it keeps routing.
        /// </summary>
        private void OnMouseDownOffHighMidBandfiler(object sender, MouseButtonEventArgs e)
        {
            byte[] b = new byte[2];
            b[0] = 1;
            m_SurfaceObj.HardwareEvent(b, BaseObject.HardwareEventIds.HardwareEQ_HMF);
        }

        private void OnShowIndicator(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops further routing; otherwise this sends the same
            // buffer as the mouse-down handler.
            e.Handled = true;
            byte[] b = new byte[2];
            b[0] = 1;
            m_SurfaceObj.HardwareEvent(b, BaseObject.HardwareEventIds.HardwareEQ_HMF);
        }

        /// <summary>
        /// In the ON state the OFF label and ScreenCanvas are hidden and the band label turns
        /// yellow; otherwise the whole control is made visible and both the band label and the
        /// overlay show a red OFF.
        /// </summary>
        private void UpdateIndicator() //show filter state and type
        {
            if (showindicator)
            {
                //filter is on
                OffOn.Foreground = Brushes.GreenYellow;
                labelEQHighMidBandFilter.Foreground = Brushes.Yellow;
                OffOn.Content = "ON";
                OffOn.Visibility = Visibility.Hidden;
                ScreenCanvas.Visibility = Visibility.Hidden;
                return;

            }

            if (!showindicator)
            {
                Visibility = Visibility.Visible;
                labelEQHighMidBandFilter.Foreground = Brushes.Red;
                OffOn.Foreground = Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = Visibility.Visible;
                ScreenCanvas.Visibility = Visibility.Visible;
                return;
            }
        }
    }

}
