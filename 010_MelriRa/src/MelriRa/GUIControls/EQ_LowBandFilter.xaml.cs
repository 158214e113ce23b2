/*
 * Draws a low-band equaliser response curve as a WPF polyline and keeps an EQDATA_Class model in
 * step with the control's settings. Each CLR setter writes its dependency property, keeps a
 * private copy, and pushes the value into the bell, hs and ls sections of eqd.eqdataLowBand. It
 * then has CalcEQGraphicInd fill array1, redraws through DrawPointArray, rebuilds the
 * indicatorlabel text and raises PropertyChanged. The frequency limit setters plot a separate
 * curve through CalcPolesAndZeros. Click and toggle handlers send two-byte requests to the
 * SurfaceObject in m_SurfaceObj, and the bypass value switches the ON/OFF styling through
 * UpdateIndicator.
 */
using Galritra.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MelriRa.GUIControls {
    /// <summary>
    /// Interaction logic for EQ_LowBandFilter.xaml
    /// </summary>
    public partial class EQ_LowBandFilter : UserControl, INotifyPropertyChanged {
        #region Instance Fields
        /// <summary>
        /// Shared buffer of NUMBEROFPOINTS values. Every CalcEQGraphicInd call in this control
        /// receives it and DrawPointArray reads it right after, so it is allocated once in the
        /// constructor and reused on each redraw.
        /// </summary>
        public float[] array1;
        /// <summary>
        /// The null initializer is replaced in the constructor, so the setters can dereference eqd
        /// and eqd.eqdataLowBand only after construction has finished.
        /// </summary>
        public EQDATA_Class eqd = null;

        // dependency property fields
        public static readonly DependencyProperty LF_ByPassSV_Property = DependencyProperty.Register(
            "LF_ByPassSV_Value", typeof(int), typeof(EQ_LowBandFilter));
        /// <summary>
        /// These registrations have no metadata or change callbacks. Each value starts at its
        /// type's default (0, or null for the surface object), and the side effects in the CLR
        /// setters below run only when code assigns those wrappers. WPF bindings and XAML set
        /// values through SetValue and skip the setters.
        /// </summary>
        public static readonly DependencyProperty LF_FreqSV_Property = DependencyProperty.Register(
            "LF_FreqSV_Value", typeof(float), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_FrequencyMaximumSV_Property = DependencyProperty.Register(
            "LF_FrequencyMaximumSV_Value", typeof(float), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_FrequencyMinimumSV_Property = DependencyProperty.Register(
            "LF_FrequencyMinimumSV_Value", typeof(float), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_GainSV_Property = DependencyProperty.Register(
            "LF_GainSV_Value", typeof(float), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_QSV_Property = DependencyProperty.Register(
           "LF_QSV_Value", typeof(float), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_ShelfSV_Property = DependencyProperty.Register(
            "LF_ShelfSV_Value", typeof(int), typeof(EQ_LowBandFilter));
        public static readonly DependencyProperty LF_SurfaceObj_Property = DependencyProperty.Register(
            "LF_SurfaceObjectSV_Value", typeof(Galritra.Objects.SurfaceObject), typeof(EQ_LowBandFilter));
        /// <summary>
        /// Field initializers run before the constructor body, so array1 and eqd are sized from
        /// this 360. The value must stay the same afterwards, because DrawPointArray loops up to it
        /// while indexing array1.
        /// </summary>
        public int NUMBEROFPOINTS = 360;

        /// <summary>
        /// Private copies of the dependency property values, written only by the CLR setters. Some
        /// code reads these copies and some reads the getters, so the two agree only while values
        /// arrive through those setters.
        /// </summary>
        private int LF_ByPassSV_value;
        private float LF_FreqSV_value;
        private float LF_FrequencyMaximumSV_value;
        private float LF_FrequencyMinimumSV_value;
        private float LF_GainSV_value;
        private float LF_QSV_value;
        private int LF_ShelfSV_value;

        private Galritra.Objects.SurfaceObject m_SurfaceObj;
        private bool showindicator = true;
        #endregion
        #region Constructors
        public EQ_LowBandFilter() {
            this.InitializeComponent();
            this.array1 = new float[NUMBEROFPOINTS];
            // These two fields only hold starting limits. The matching getters read the dependency
            // property store, which still returns 0 until their setters run.
            LF_FrequencyMinimumSV_value = 20f; // default
            LF_FrequencyMaximumSV_value = 200f; // default
            // The frequency, gain and Q copies are still 0 here, so every section below starts at
            // 0 until the first setter calls replace those values.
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

            //Shelf, use hs and ls
            eqd.eqdataLowBand.hs.bypass = 0;
            eqd.eqdataLowBand.hs.freq = LF_FreqSV_value;
            eqd.eqdataLowBand.hs.gain = LF_GainSV_value;
            eqd.eqdataLowBand.hs.q = LF_QSV_value;

            // ls gets the same values as hs. In shelf mode the gain and shelf setters later zero
            // the bell and hs gain but leave ls gain alone, so ls alone carries the gain.
            eqd.eqdataLowBand.ls.bypass = 0;
            eqd.eqdataLowBand.ls.freq = LF_FreqSV_value;
            eqd.eqdataLowBand.ls.gain = LF_GainSV_value;
            eqd.eqdataLowBand.ls.q = LF_QSV_value;
        }
        #endregion
        #region Dependency Props with CLR get/set methods
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised through NotifyUpdate with the CLR property name. The setters raise it at
        /// different points, some before the label text is rebuilt.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        /// <summary>
        /// Holds the last indicator text written by the frequency, gain, Q or shelf setter or by a
        /// shelf toggle handler. It raises no change notification of its own.
        /// </summary>
        public string ValueString {
            get;
            set;
        }

        /// <summary>
        /// Only the value 1 selects the ON styling in UpdateIndicator; 0, 2 or any other value
        /// shows OFF. PropertyChanged fires before the private copy is written, but listeners that
        /// read this getter already see the new value because SetValue ran first.
        /// </summary>
        public int LF_ByPassSV_Value {
            get {
                return (int)this.GetValue(LF_ByPassSV_Property);
            }
            set {
                this.SetValue(LF_ByPassSV_Property, value);
                this.NotifyUpdate("LF_ByPassSV_Value");
                this.LF_ByPassSV_value = value;
                if (LF_ByPassSV_value == 1)
                    showindicator = true;
                else
                    showindicator = false;
                UpdateIndicator();
            }
        }
        /// <summary>
        /// Pushes the new frequency into all three sections, recomputes and redraws the curve, then
        /// rebuilds the label. Unlike the gain and Q setters, it raises PropertyChanged only after
        /// the label and ValueString are updated.
        /// </summary>
        public float LF_FreqSV_Value {
            get {
                return (float)this.GetValue(LF_FreqSV_Property);
            }
            set {
                this.SetValue(LF_FreqSV_Property, value);
                LF_FreqSV_value = value;
                eqd.eqdataLowBand.bell.freq = LF_FreqSV_value;
                eqd.eqdataLowBand.hs.freq = LF_FreqSV_value;
                eqd.eqdataLowBand.ls.freq = LF_FreqSV_value;
                bool shelf;
                // Shelf mode is any value above 0, read from the dependency property. If this
                // setter runs before LF_ShelfSV_Value has been set, the curve is computed and
                // scaled as non-shelf.
                if (LF_ShelfSV_Value > 0)
                    shelf = true;
                else
                    shelf = false;
                // Fixed arguments 44100, 20 and 20000 are passed together with the point count, 0,
                // 1 and the shelf flag. array1 is the buffer that DrawPointArray plots next.
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, shelf, array1);
                DrawPointArray(array1);
                float valueF = LF_FreqSV_value;

                string valueS = valueF.ToString();
                // Label rule shared by the frequency, gain, Q and shelf setters. It shows gain
                // with one decimal and dB, then frequency in Hz up to 1000, or divided by 1000 as
                // kHz above that, then Q with two decimals only outside shelf mode. For example,
                // gain 3, frequency 1500 and Q 0.7 in bell mode give 3.0 dB, 1.5 kHz and 0.70,
                // while exactly 1000 stays 1000.0 Hz. Separators come from
                // BaseObject.CultureNumberFormat.
                if (LF_ShelfSV_value <= 0) {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    }
                } else {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   ";
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   ";
                    }
                }
                ValueString = indicatorlabel.Content.ToString();
                this.NotifyUpdate("LF_FreqSV_Value");
            }
        }
        /// <summary>
        /// Changing either frequency limit replots through CalcPolesAndZeros using the stored
        /// frequency, gain and Q. The new limit is not one of its inputs, and eqd and array1 are
        /// left unchanged.
        /// </summary>
        public float LF_FrequencyMaximumSV_Value {
            get {
                return (float)this.GetValue(LF_FrequencyMaximumSV_Property);
            }
            set {
                this.SetValue(LF_FrequencyMaximumSV_Property, value);
                this.NotifyUpdate("LF_FrequencyMaximumSV_Value");
                this.LF_FrequencyMaximumSV_value = value;
                this.CalcPolesAndZeros(LF_FreqSV_value, LF_GainSV_value, LF_QSV_value, false);
            }
        }
        /// <summary>
        /// Follows the same path as the maximum limit: the value is stored and CalcPolesAndZeros
        /// replaces the polyline points.
        /// </summary>
        public float LF_FrequencyMinimumSV_Value {
            get {
                return (float)this.GetValue(LF_FrequencyMinimumSV_Property);
            }
            set {
                this.SetValue(LF_FrequencyMinimumSV_Property, value);
                this.NotifyUpdate("LF_FrequencyMinimumSV_Value");
                this.LF_FrequencyMinimumSV_value = value;
                this.CalcPolesAndZeros(LF_FreqSV_value, LF_GainSV_value, LF_QSV_value, false);
            }
        }
        /// <summary>
        /// All three sections first receive the gain. In shelf mode bell and hs are then reset to 0
        /// before the curve is computed. For example, gain -6 with shelf 1 leaves bell 0, hs 0 and
        /// ls -6; with shelf 0 all three hold -6.
        /// </summary>
        public float LF_GainSV_Value {
            get {
                return (float)this.GetValue(LF_GainSV_Property);
            }
            set {
                this.SetValue(LF_GainSV_Property, value);
                this.LF_GainSV_value = value;
                eqd.eqdataLowBand.bell.gain = LF_GainSV_value;
                eqd.eqdataLowBand.hs.gain = LF_GainSV_value;
                eqd.eqdataLowBand.ls.gain = LF_GainSV_value;
                bool shelf;
                if (LF_ShelfSV_Value > 0) {
                    shelf = true;
                    eqd.eqdataLowBand.bell.gain = 0;
                    eqd.eqdataLowBand.hs.gain = 0;
                } else
                    shelf = false;
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, shelf, array1);
                DrawPointArray(array1);
                // Moves the shelf toggle and the label by the sign of the gain: Canvas.Top 105 and
                // 110 for zero or positive gain, 38 and 50 for negative gain. CalcPolesAndZeros
                // uses the same 110 and 50 label positions.
                if (LF_GainSV_value >= 0) {
                    LowShelvLowBand.SetValue(Canvas.TopProperty, (double)(105));
                    indicatorlabel.SetValue(Canvas.TopProperty, (double)(110));
                } else {
                    LowShelvLowBand.SetValue(Canvas.TopProperty, (double)(38));
                    indicatorlabel.SetValue(Canvas.TopProperty, (double)(50));
                }
                // PropertyChanged is raised before the label text is rebuilt. A handler that reads
                // ValueString at this point still sees the previous text.
                NotifyUpdate("LF_GainSV_Value");
                if (LF_ShelfSV_value <= 0) {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    }
                } else {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   ";
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   ";
                    }
                }
                ValueString = indicatorlabel.Content.ToString();
            }
        }
        /// <summary>
        /// Q goes into all three sections and the curve is redrawn. In shelf mode the label leaves
        /// Q out, although the value still reaches hs and ls.
        /// </summary>
        public float LF_QSV_Value {
            get {
                return (float)this.GetValue(LF_QSV_Property);
            }
            set {
                this.SetValue(LF_QSV_Property, value);
                this.LF_QSV_value = value;
                eqd.eqdataLowBand.bell.q = LF_QSV_value;
                eqd.eqdataLowBand.hs.q = LF_QSV_value;
                eqd.eqdataLowBand.ls.q = LF_QSV_value;
                bool shelf;
                if (LF_ShelfSV_Value > 0)
                    shelf = true;
                else
                    shelf = false;
                eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, shelf, array1);
                DrawPointArray(array1);
                NotifyUpdate("LF_QSV_Value");
                if (LF_ShelfSV_value <= 0) {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    }
                } else {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   ";
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   ";
                    }
                }
                ValueString = indicatorlabel.Content.ToString();
            }
        }
        /// <summary>
        /// Any value above 0 turns shelf mode on: the toggle shows at full opacity and bell and hs
        /// gain are zeroed, as in the gain setter. 0 or below dims the toggle to 0.4 and copies
        /// gain and frequency back into every section from the getters, undoing that zeroing. Q is
        /// never zeroed, so it is not copied back. The toggle's IsChecked state is not changed
        /// here.
        /// </summary>
        public int LF_ShelfSV_Value {
            get {
                return (int)this.GetValue(LF_ShelfSV_Property);
            }
            set {
                // SetValue has to come before DrawPointArray, because DrawPointArray reads this
                // getter to choose its vertical scale.
                this.SetValue(LF_ShelfSV_Property, value);
                this.LF_ShelfSV_value = value;
                if (value > 0) {
                    LowShelvLowBand.Content = "Shelf";
                    LowShelvLowBand.Opacity = 1;
                    eqd.eqdataLowBand.bell.gain = 0;
                    eqd.eqdataLowBand.hs.gain = 0;
                    bool shelf = true;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, shelf, array1);
                    DrawPointArray(array1);
                } else {
                    LowShelvLowBand.Content = "Shelf";
                    LowShelvLowBand.Opacity = 0.4;
                    eqd.eqdataLowBand.bell.gain = LF_GainSV_Value;
                    eqd.eqdataLowBand.bell.freq = LF_FreqSV_Value;
                    eqd.eqdataLowBand.ls.gain = LF_GainSV_Value;
                    eqd.eqdataLowBand.ls.freq = LF_FreqSV_Value;
                    eqd.eqdataLowBand.hs.gain = LF_GainSV_Value;
                    eqd.eqdataLowBand.hs.freq = LF_FreqSV_Value;
                    bool shelf = false;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, shelf, array1);
                    DrawPointArray(array1);
                }
                NotifyUpdate("LF_ShelfSV_Value");
                if (LF_ShelfSV_value <= 0) {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
                    }
                } else {
                    if (LF_FreqSV_value <= 1000) {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   ";
                    } else {
                        indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", (LF_FreqSV_value / 1000)) + " kHz   ";
                    }
                }
                ValueString = indicatorlabel.Content.ToString();
            }
        }
        /// <summary>
        /// The click and toggle handlers use the private copy m_SurfaceObj, so this CLR setter must
        /// run before any of them fire. A value set only through SetValue or a binding leaves
        /// m_SurfaceObj null.
        /// </summary>
        public Galritra.Objects.SurfaceObject LF_SurfaceObjectSV_Value {
            get {
                return (Galritra.Objects.SurfaceObject)this.GetValue(LF_SurfaceObj_Property);
            }
            set {
                this.SetValue(LF_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }
        }
        #endregion
        #region Instance Methods
        /// <summary>
        /// Maps the NUMBEROFPOINTS values in array1 onto the polyline; every caller passes array1
        /// as arr. x starts at 27 and steps by 323/360 ≈ 0.897, ending near 349.1. y is 32 + 67
        /// minus the value times the scale, truncated toward zero, so larger values are drawn
        /// higher.
        /// </summary>
        public void DrawPointArray(float[] arr) {
            float ymax = 67;
            polyline.Points.Clear();
            float yfact;
            // Shelf mode maps ±18 units onto about ±63.7 pixels (67 / 18 × 0.95 ≈ 3.54 per unit);
            // otherwise ±36 units span about ±65.7 pixels (67 / 36 × 0.98 ≈ 1.82). For example, 6
            // units outside shelf mode give 6 × 1.82 ≈ 10.9, truncated to 10, so y = 99 − 10 = 89.
            if (LF_ShelfSV_Value > 0)
                yfact = (float)(ymax / 18.0 * .95);
            else
                yfact = (float)(ymax / 36.0 * .98);

            float xstep = 323.0f / NUMBEROFPOINTS;
            System.Windows.Point pt = new Point();
            for (int i = 0; i < NUMBEROFPOINTS; i++) {
                // pt starts with X at 0 and X only grows, so this test always passes and every
                // point is added.
                if (pt.X >= 0) {
                    pt.X = (27 + i * xstep);
                    if (LowShelvLowBand.IsChecked == false) {
                        pt.Y = 32 + ymax + (-1) * (int)(array1[i] * yfact);
                    } else {
                        pt.Y = 32 + ymax + (-1) * (int)(array1[i] * yfact);
                    }
                    polyline.Points.Add(pt);
                }
            }
        }
        /// <summary>
        /// Draws a response curve straight from frequency, gain and Q without using eqd. It finds
        /// two root pairs for stage 0, sweeps 331 log-spaced frequencies, takes the ratio of
        /// distances from each frequency to those roots, and replaces the polyline points. The
        /// arrays are sized for four stages, but the stage loops run for stage 0 only.
        /// </summary>
        private void CalcPolesAndZeros(float freqval0, float gainval0, float qval0, bool filterval0) {

            double[] myreal = new double[4];
            double[] myimag = new double[4];
            double[] myfreq = new double[4];
            double[] myq = new double[4];
            double[] myAbw = new double[4];
            double[] myresults = new double[4];
            double myx1 = 0.0708602;
            double myx2 = 0.0011271;
            double myx3 = 0.482575;
            polyline.Points.Clear();

            float[] gai = new float[4];
            gai[0] = gainval0;
            gai[1] = 0;
            gai[2] = 0;
            gai[3] = 0;
            float[] qme = new float[4];
            // Only entry 0 of gai, qme and fre takes the caller's values, with Q scaled by 1000.
            // Entries 1 to 3 are read only by the freqs index search in the sweep.
            qme[0] = qval0 * 1000;
            qme[1] = 128;
            qme[2] = 128;
            qme[3] = 12;
            float[] fre = new float[4];
            fre[0] = freqval0;
            fre[1] = 0;
            fre[2] = 0;
            fre[3] = 0;
            double[,] myre = new double[4, 4];
            double[,] myim = new double[4, 4];

            // Column indices into myre and myim, as the sweep uses them. farr and aarr hold the
            // real and imaginary parts of the first root; zarr and zkon hold those of the second
            // root.
            int farr = 0;
            int aarr = 1;
            int zarr = 2;
            int zkon = 3;

            for (int stage = 0; stage < 1; stage++) {
                // myAbw adds the scaled absolute gain, the scaled Q × 1000 and a constant.
                // myresults is the linear amplitude 10^(gain/20), so 6 dB gives about 1.995. myq
                // is sinh(ln2/2 × myAbw) divided by the square root of that amplitude.
                myAbw[stage] = myx1 * Math.Abs(gai[stage]) + myx2 * qme[stage] + myx3;
                myresults[stage] = Math.Pow(10, gai[stage] / 20);
                myfreq[stage] = fre[stage];
                myq[stage] = 1 / Math.Sqrt(myresults[stage]) * Math.Sinh((Math.Log(2) / 2) * myAbw[stage]);
                // The first root pair solves s² + A·q·f·s + f² = 0, with A = myresults, q = myq
                // and f the frequency. helpval4 is the squared linear coefficient and helpval is
                // 4f², so helpval4 − helpval is the discriminant. If it is negative, the roots
                // share a real part and have imaginary parts ±sqrt(4f² − helpval4)/2. Otherwise
                // both roots are real and the imaginary columns stay 0. The final halving
                // completes the quadratic formula.
                double helpval4 = Math.Pow(myresults[stage], 2) * Math.Pow(myq[stage], 2) * Math.Pow(myfreq[stage], 2);
                double helpval = 4 * Math.Pow(myfreq[stage], 2);
                myre[stage, farr] = (-myresults[stage]) * (myq[stage]) * (myfreq[stage]);
                myre[stage, zarr] = myre[stage, farr];
                if (helpval > helpval4) {
                    myre[stage, aarr] = Math.Sqrt(Math.Abs(helpval4 - helpval));
                    myre[stage, zkon] = (-myre[stage, aarr]);
                } else {
                    myre[stage, aarr] = 0;
                    myre[stage, zkon] = 0;
                    myre[stage, farr] = myre[stage, farr] + Math.Sqrt(helpval4 - helpval);
                    myre[stage, zarr] = myre[stage, zarr] - Math.Sqrt(helpval4 - helpval);
                }
                myre[stage, farr] = myre[stage, farr] / 2;
                myre[stage, zarr] = myre[stage, zarr] / 2;
                myre[stage, aarr] = myre[stage, aarr] / 2;
                myre[stage, zkon] = myre[stage, zkon] / 2;

                // The second pair repeats the computation for s² + q·f·s + f² = 0, without the
                // amplitude factor, and reuses helpval = 4f².
                helpval4 = Math.Pow(myq[stage], 2) * Math.Pow(myfreq[stage], 2);
                myim[stage, farr] = (-myq[stage]) * (myfreq[stage]);
                myim[stage, zarr] = myim[stage, farr];
                if (helpval > helpval4) {
                    myim[stage, aarr] = Math.Sqrt(Math.Abs(helpval4 - helpval));
                    myim[stage, zkon] = (-myim[stage, aarr]);
                } else {
                    myim[stage, aarr] = 0;
                    myim[stage, zkon] = 0;
                    myim[stage, farr] = myim[stage, farr] + Math.Sqrt(helpval4 - helpval);
                    myim[stage, zarr] = myim[stage, zarr] - Math.Sqrt(helpval4 - helpval);
                }
                myim[stage, farr] = myim[stage, farr] / 2;
                myim[stage, zarr] = myim[stage, zarr] / 2;
                myim[stage, aarr] = myim[stage, aarr] / 2;
                myim[stage, zkon] = myim[stage, zkon] / 2;
            }

            // Sweeps 331 frequencies starting at 10, multiplying by 1.02329299228 ≈ 10^0.01 at
            // each step. That gives 100 points per decade and about 19953 at index 330.
            double reffreq = 10.0;
            double counter = 1.0;
            double counter1 = 1.0;
            double[] freqs = new double[4];
            double[] db = new double[331];
            double[] freq = new double[331];
            double myfac = 1.02329299228;
            freqs[0] = -1;
            freqs[1] = -1;
            freqs[2] = -1;
            freqs[3] = -1;
            int maximum = -100000;
            for (int i = 0; i <= 330; i++) {
                for (int stage = 0; stage < 1; stage++) {
                    // The distance from the point (0, reffreq) to each root of the first pair is
                    // multiplied into counter, and the distance to each root of the second pair
                    // into counter1.
                    counter *= Math.Sqrt(Math.Pow(myre[stage, farr], 2) + Math.Pow((reffreq - myre[stage, aarr]), 2));
                    counter *= Math.Sqrt(Math.Pow(myre[stage, zarr], 2) + Math.Pow((reffreq - myre[stage, zkon]), 2));
                    counter1 *= Math.Sqrt(Math.Pow(myim[stage, farr], 2) + Math.Pow((reffreq - myim[stage, aarr]), 2));
                    counter1 *= Math.Sqrt(Math.Pow(myim[stage, zarr], 2) + Math.Pow((reffreq - myim[stage, zkon]), 2));
                }
                // The plotted value is −3 × 20·log10(counter/counter1), truncated to an integer.
                // counter and counter1 are reset to 1 below before the next frequency. For
                // example, a ratio of 2 gives about 6.02, then −18.06, stored as −18.
                counter = 20.0 * Math.Log10(counter / counter1);
                counter = -counter * 3;
                db[i] = (int)counter;

                // Tracks the largest value and, for each fre entry, the first sweep index whose
                // frequency reaches it. Entries 1 to 3 of fre are 0, so their index is 0.
                if (db[i] >= maximum)
                    maximum = (int)db[i];

                if (freqs[0] == -1 && reffreq >= fre[0])
                    freqs[0] = i;
                if (freqs[1] == -1 && reffreq >= fre[1])
                    freqs[1] = i;
                if (freqs[2] == -1 && reffreq >= fre[2])
                    freqs[2] = i;
                if (freqs[3] == -1 && reffreq >= fre[3])
                    freqs[3] = i;
                counter = 1.0;
                counter1 = 1.0;
                freq[i] = reffreq;
                reffreq = reffreq * myfac;
            }

            // Sweep index i becomes x = i + 25, so x runs from 25 to 355, and y = value × 1.2 +
            // 98. The −3 factor makes a larger ratio plot higher; for example, −18 gives y = 76.4.
            System.Windows.Point pt = new Point();
            for (int i = 0; i <= 330; i++) {
                pt.X = i;
                pt.X = pt.X + 25;
                pt.Y = (db[i] * 1.2) + 98;
                polyline.Points.Add(pt);
            }

            // valueS is already a string, so the 0.## pattern has no effect. The label shows the
            // float's default ToString text followed by Hz, with no kHz switch.
            float valueF = freqval0;
            string valueS = valueF.ToString();

            indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.##}", valueS) + " Hz";
            if (gainval0 >= 0) indicatorlabel.SetValue(Canvas.TopProperty, (double)(110));
            else indicatorlabel.SetValue(Canvas.TopProperty, (double)(50));
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with none attached the call does
        /// nothing.
        /// </summary>
        private void NotifyUpdate(string fieldName) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Checked and Unchecked send the same two-byte request, first byte 1 and second byte 0,
        /// with the HardwareEQ_LF_Shelf id. They differ only in the label text: Checked leaves Q
        /// out, Unchecked shows it. m_SurfaceObj must already be set through
        /// LF_SurfaceObjectSV_Value. Frequency is always shown in Hz here, even above 1000.
        /// </summary>
        private void OnLowShelvLowBandChecked(object sender, RoutedEventArgs e) {
            e.Handled = true;
            byte[] cmd = new byte[2];/* Request*/
            cmd[0] = 1;
            m_SurfaceObj.HardwareEvent(cmd, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF_Shelf);
            indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   ";
            ValueString = indicatorlabel.Content.ToString();
        }

        private void OnLowShelvLowBandUnchecked(object sender, RoutedEventArgs e) {
            e.Handled = true;
            byte[] cmd = new byte[2];/* Request*/
            cmd[0] = 1;
            m_SurfaceObj.HardwareEvent(cmd, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF_Shelf);
            indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_GainSV_Value) + " dB   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", LF_FreqSV_value) + " Hz   " + string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LF_QSV_Value);
            ValueString = indicatorlabel.Content.ToString();
        }

        /// <summary>
        /// Sends the same request bytes as OnShowIndicator with the HardwareEQ_LF id but does not
        /// mark the event handled, so later handlers on the route still receive it.
        /// </summary>
        private void OnMouseDownOffLowBandfiler(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            byte[] cmd = new byte[2];/* Request*/
            cmd[0] = 1;
            m_SurfaceObj.HardwareEvent(cmd, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF);
        }

        /// <summary>
        /// Marks the event handled, so later handlers on the route that ignore handled events do
        /// not run, then sends the HardwareEQ_LF request.
        /// </summary>
        private void OnShowIndicator(object sender, MouseButtonEventArgs e) {
            e.Handled = true;
            byte[] cmd = new byte[2];/* Request*/
            cmd[0] = 1;
            m_SurfaceObj.HardwareEvent(cmd, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_LF);
        }
        /// <summary>
        /// In the ON state the title is yellow and the ON text is set but hidden; the shelf toggle
        /// is shown and ScreenCanvas is hidden. The OFF state reverses those visibilities and
        /// colours the title and OffOn text red. The else-if test is the exact complement, so one
        /// branch always runs.
        /// </summary>
        private void UpdateIndicator() {
            if (showindicator) {
                this.OffOn.Foreground = System.Windows.Media.Brushes.GreenYellow;
                this.labelEQLowBandFilter.Foreground = System.Windows.Media.Brushes.Yellow;
                this.OffOn.Content = "ON";
                this.OffOn.Visibility = Visibility.Hidden;
                this.LowShelvLowBand.Visibility = Visibility.Visible;
                this.ScreenCanvas.Visibility = Visibility.Hidden;
            } else if (!showindicator) {
                this.ScreenCanvas.Visibility = Visibility.Visible;
                this.labelEQLowBandFilter.Foreground = System.Windows.Media.Brushes.Red;
                this.OffOn.Foreground = System.Windows.Media.Brushes.Red;
                this.OffOn.Content = "OFF";
                this.OffOn.Visibility = Visibility.Visible;
                this.LowShelvLowBand.Visibility = Visibility.Hidden;
            }
        }
        #endregion
    }
}
