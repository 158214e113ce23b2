/*
 * Draws a combined equalizer response curve from six bands: a high-pass, four parametric bands and
 * a low-pass. Each band setter stores its value in a dependency property and a matching public
 * field, then rewrites that band's section of the shared EQDATA_Class model. It passes that
 * section to CalcEQGraphicInd with one of six float arrays, then calls DrawSumGraph. DrawSumGraph
 * adds the arrays of every band whose bypass value is positive, each with a fixed weight, and
 * writes the sum into the polyline's points. The bypass setters and GENERALByPassValue also choose
 * between the polyline and the flat BypasedLine, and pick the stroke. The XAML elements and the
 * arrays must exist before any drawing setter runs, so those setters depend on the constructor
 * having finished.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using CDC_Globals;
using System.Windows.Resources;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for FreqGainQControl1.xaml
    /// </summary>
    public partial class FreqGainQControl1 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared equalizer model, created with NUMBEROFPOINTS. Its sections eqdataHP,
        /// eqdataLowBand, eqdataLowMidBand, eqdataHighMidBand, eqdataHFMidBand and eqdataLP are
        /// rewritten by the setters and passed to its CalcEQGraphicInd. Outside code can change a
        /// section directly, but the drawn curve only moves once a setter recomputes that band's
        /// array, because DrawSumGraph reads the arrays and never the model.
        /// </summary>
        public EQDATA_Class eqd;
        /// <summary>
        /// Last values assigned through FrequencyValueHP and FrequencyValueLP; those setters copy
        /// them into lc.freq of the HP section and hc.freq of the LP section.
        /// </summary>
        public double localfrequencyHP;
        public double localfrequencyLP;
        /// <summary>
        /// Curve buffers for the six bands, one float per plotted point, allocated once at the end
        /// of the constructor with NUMBEROFPOINTS entries. Each is passed to CalcEQGraphicInd by
        /// its band's setters, and DrawSumGraph reads indices 0 to 359, so each needs at least 360
        /// entries. Mapping: HP to arrayHP, bands 0 to 3 to arrayLowBand, arrayLowMidBand,
        /// arrayHighMidBand and arrayHFBand, and LP to arrayLP.
        /// </summary>
        private float[] arrayHFBand;
        private float[] arrayHighMidBand;
        private float[] arrayHP;
        private float[] arrayLowBand;
        private float[] arrayLowMidBand;
        private float[] arrayLP;
        /// <summary>
        /// Copy of the last value assigned through GENERALByPassValue; that setter branches on this
        /// copy right after storing it.
        /// </summary>
        private int generalByPass;
        /// <summary>
        /// Normal stroke for the response curve, built in the constructor from the polylineColor
        /// resource; the states with a positive general bypass paint Brushes.Crimson instead.
        /// </summary>
        private SolidColorBrush PolylineBrush;
        /// <summary>
        /// None of the properties below is registered with metadata, so each starts at its type's
        /// default (false, 0 or 0.0) and has no change callback. WPF bindings and XAML attributes
        /// call SetValue directly, so the caching, recalculation and redrawing in the wrapper
        /// setters run only when code assigns through the wrapper properties.
        /// </summary>
        public static readonly DependencyProperty IsControlVisible_Property = DependencyProperty.Register("IsControlVisible_Value", typeof(Boolean), typeof(FreqGainQControl1));
        public static readonly DependencyProperty Filter0ByPassProperty = DependencyProperty.Register("Filter0ByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty Filter1ByPassProperty = DependencyProperty.Register("Filter1ByPasssValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty Filter2ByPassProperty = DependencyProperty.Register("Filter2ByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty Filter3ByPassProperty = DependencyProperty.Register("Filter3ByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FilterProperty0 = DependencyProperty.Register("FilterValue0", typeof(bool), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FilterProperty1 = DependencyProperty.Register("FilterValue1", typeof(bool), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FilterProperty2 = DependencyProperty.Register("FilterValue2", typeof(bool), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FilterProperty3 = DependencyProperty.Register("FilterValue3", typeof(bool), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FrequencyProperty0 = DependencyProperty.Register("FrequencyValue0", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FrequencyProperty1 = DependencyProperty.Register("FrequencyValue1", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FrequencyProperty2 = DependencyProperty.Register("FrequencyValue2", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty FrequencyProperty3 = DependencyProperty.Register("FrequencyValue3", typeof(double), typeof(FreqGainQControl1));
        public static readonly DependencyProperty FrequencyPropertyHP = DependencyProperty.Register("FrequencyValueHP", typeof(double), typeof(FreqGainQControl1));
        public static readonly DependencyProperty FrequencyPropertyLP = DependencyProperty.Register("FrequencyValueLP", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty GainProperty0 = DependencyProperty.Register("GainValue0", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty GainProperty1 = DependencyProperty.Register("GainValue1", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty GainProperty2 = DependencyProperty.Register("GainValue2", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty GainProperty3 = DependencyProperty.Register("GainValue3", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty GENERALByPassProperty = DependencyProperty.Register("GENERALByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty HFBandShelfProperty = DependencyProperty.Register("HFBandShelfValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty HPByPassProperty = DependencyProperty.Register("HPByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty LowBandShelfProperty = DependencyProperty.Register("LowBandShelfValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty LPByPassProperty = DependencyProperty.Register("LPByPassValue", typeof(int), typeof(FreqGainQControl1));

        public static readonly DependencyProperty QProperty0 = DependencyProperty.Register("QValue0", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty QProperty1 = DependencyProperty.Register("QValue1", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty QProperty2 = DependencyProperty.Register("QValue2", typeof(double), typeof(FreqGainQControl1));

        public static readonly DependencyProperty QProperty3 = DependencyProperty.Register("QValue3", typeof(double), typeof(FreqGainQControl1));
        /// <summary>
        /// Public mirrors of the dependency properties, written by the matching setters. The shelf
        /// setters restore gains and frequencies from localgain0, localfrequency0, localgain3 and
        /// localfrequency3. The bypass stroke tests read localHFBypassValue. So these copies have
        /// to stay in step with the properties.
        /// </summary>
        public bool localfilter0 = false;
        public bool localfilter1 = false;
        public bool localfilter2 = false;
        public bool localfilter3 = false;
        public double localfrequency0 = 0.0;
        public double localfrequency1 = 0.0;
        public double localfrequency2 = 0.0;
        public double localfrequency3 = 0.0;
        public double localgain0 = 0.0;
        public double localgain1 = 0.0;
        public double localgain2 = 0.0;
        public double localgain3 = 0.0;
        public int localHFBandShelfValue = 0;
        public int localHFBypassValue = 0;
        public int localHighMidBandBypassValue = 0;
        public int localHPBypassValue = 0;
        public int localLowBandBypassValue = 0;
        public int localLowBandShelfValue = 0;
        public int localLowMidBandBypassValue = 0;
        public int localLPBypassValue = 0;
        public double localq0 = 0.0;
        public double localq1 = 0.0;
        public double localq2 = 0.0;
        public double localq3 = 0.0;
        /// <summary>
        /// Point count given to the EQDATA_Class constructor, used for the length of the six arrays
        /// and as the count argument of every CalcEQGraphicInd call. The drawing loops are fixed at
        /// 360 iterations and the arrays are sized only once. Changing this field after
        /// construction therefore changes what CalcEQGraphicInd is told without resizing the
        /// buffers.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        /// <summary>
        /// Mirror of IsControlVisible_Value, written by its setter.
        /// </summary>
        private bool isControlVisible = true;


        /// <summary>
        /// Loads the XAML and caches the curve brush. It starts with the flat BypasedLine shown and
        /// the polyline hidden, configures every section of a new EQDATA_Class, and allocates the
        /// curve arrays. The dependency properties have no metadata defaults, so every
        /// FrequencyValue, GainValue and QValue read here is 0.0. All sections therefore start at
        /// zero frequency, gain and Q until the setters run.
        /// </summary>
        public FreqGainQControl1()
        {
            // InitializeComponent has to come first, because FindResource, BypasedLine, polyline
            // and maincanvas all come from the loaded XAML.
            InitializeComponent();
            // Runs before eqd and the arrays exist. This works because its setter touches only
            // maincanvas; a setter that calls CalcEQGraphicInd or DrawSumGraph would reach null
            // arrays at this point.
            IsControlVisible_Value = true;
            // FindResource throws if no resource keyed polylineColor can be reached from this
            // control, and the cast requires that resource to be a Color.
            var temp = (Color)FindResource("polylineColor");
            // Builds a new brush from the color's four ARGB channels, used as the stroke whenever
            // the general bypass is not positive.
            PolylineBrush = new SolidColorBrush(
                Color.FromArgb(temp.A, temp.R, temp.G, temp.B));
            BypasedLine.Visibility = Visibility.Visible;
            polyline.Visibility = Visibility.Hidden;
            // The model gets the same point count that is used for the arrays allocated below.
            eqd = new EQDATA_Class(NUMBEROFPOINTS);


            // The HP section is reset to its default, then its lc fields are filled. Its cutoff
            // comes from FrequencyValueHP, which is still 0.0 here, and freqMin and freqMax bound
            // it to 10 to 20000.
            this.eqd.eqdataHP = default(EQDATA_Class.EQ_DATA);
            eqd.eqdataHP.numlc = 1;
            this.eqd.eqdataHP.lc.bypass = 0;
            this.eqd.eqdataHP.lc.slope = 4;
            this.eqd.eqdataHP.lc.type = 0;
            this.eqd.eqdataHP.lc.freq = (float)this.FrequencyValueHP;
            this.eqd.eqdataHP.lc.freqMin = 10f;
            this.eqd.eqdataHP.lc.freqMax = 20000f;
            this.eqd.eqdataHP.lc.boValidFreqInit = false;

            // All four parametric bands get the same layout: numbell 1, a bell section with type 5
            // and its three boValid flags cleared, plus hs and ls sections. All three sections
            // share the band's frequency, gain and Q. Band 0 fills eqdataLowBand, band 1
            // eqdataLowMidBand, band 2 eqdataHighMidBand and band 3 eqdataHFMidBand.
            this.eqd.eqdataLowBand = default(EQDATA_Class.EQ_DATA);
            this.eqd.eqdataLowBand.numbell = 1;
            this.eqd.eqdataLowBand.bell.bypass = 0;
            this.eqd.eqdataLowBand.bell.type = 5;
            this.eqd.eqdataLowBand.bell.freq = (float)this.FrequencyValue0;
            this.eqd.eqdataLowBand.bell.boValidQInit = false;
            this.eqd.eqdataLowBand.bell.boValidGainInit = false;
            this.eqd.eqdataLowBand.bell.boValidFreqInit = false;
            this.eqd.eqdataLowBand.bell.gain = (float)this.GainValue0;
            this.eqd.eqdataLowBand.bell.q = (float)this.QValue0;

            this.eqd.eqdataLowBand.hs.bypass = 0;
            this.eqd.eqdataLowBand.hs.freq = (float)this.FrequencyValue0;
            this.eqd.eqdataLowBand.hs.gain = (float)this.GainValue0;
            this.eqd.eqdataLowBand.hs.q = (float)this.QValue0;

            this.eqd.eqdataLowBand.ls.bypass = 0;
            this.eqd.eqdataLowBand.ls.freq = (float)this.FrequencyValue0;
            this.eqd.eqdataLowBand.ls.gain = (float)this.GainValue0;
            this.eqd.eqdataLowBand.ls.q = (float)this.QValue0;

            this.eqd.eqdataLowMidBand = default(EQDATA_Class.EQ_DATA);
            this.eqd.eqdataLowMidBand.numbell = 1;
            this.eqd.eqdataLowMidBand.bell.bypass = 0;
            this.eqd.eqdataLowMidBand.bell.type = 5;
            this.eqd.eqdataLowMidBand.bell.freq = (float)this.FrequencyValue1;
            this.eqd.eqdataLowMidBand.bell.boValidQInit = false;
            this.eqd.eqdataLowMidBand.bell.boValidGainInit = false;
            this.eqd.eqdataLowMidBand.bell.boValidFreqInit = false;
            this.eqd.eqdataLowMidBand.bell.gain = (float)this.GainValue1;
            this.eqd.eqdataLowMidBand.bell.q = (float)this.QValue1;

            this.eqd.eqdataLowMidBand.hs.bypass = 0;
            this.eqd.eqdataLowMidBand.hs.freq = (float)this.FrequencyValue1;
            this.eqd.eqdataLowMidBand.hs.gain = (float)this.GainValue1;
            this.eqd.eqdataLowMidBand.hs.q = (float)this.QValue1;

            this.eqd.eqdataLowMidBand.ls.bypass = 0;
            this.eqd.eqdataLowMidBand.ls.freq = (float)this.FrequencyValue1;
            this.eqd.eqdataLowMidBand.ls.gain = (float)this.GainValue1;
            this.eqd.eqdataLowMidBand.ls.q = (float)this.QValue1;

            this.eqd.eqdataHighMidBand = default(EQDATA_Class.EQ_DATA);
            this.eqd.eqdataHighMidBand.numbell = 1;
            this.eqd.eqdataHighMidBand.bell.bypass = 0;
            this.eqd.eqdataHighMidBand.bell.type = 5;
            this.eqd.eqdataHighMidBand.bell.freq = (float)this.FrequencyValue2;
            this.eqd.eqdataHighMidBand.bell.boValidQInit = false;
            this.eqd.eqdataHighMidBand.bell.boValidGainInit = false;
            this.eqd.eqdataHighMidBand.bell.boValidFreqInit = false;
            this.eqd.eqdataHighMidBand.bell.gain = (float)this.GainValue2;
            this.eqd.eqdataHighMidBand.bell.q = (float)this.QValue2;

            this.eqd.eqdataHighMidBand.hs.bypass = 0;
            this.eqd.eqdataHighMidBand.hs.freq = (float)this.FrequencyValue2;
            this.eqd.eqdataHighMidBand.hs.gain = (float)this.GainValue2;
            this.eqd.eqdataHighMidBand.hs.q = (float)this.QValue2;

            this.eqd.eqdataHighMidBand.ls.bypass = 0;
            this.eqd.eqdataHighMidBand.ls.freq = (float)this.FrequencyValue2;
            this.eqd.eqdataHighMidBand.ls.gain = (float)this.GainValue2;
            this.eqd.eqdataHighMidBand.ls.q = (float)this.QValue2;

            this.eqd.eqdataHFMidBand = default(EQDATA_Class.EQ_DATA);
            this.eqd.eqdataHFMidBand.numbell = 1;
            this.eqd.eqdataHFMidBand.bell.bypass = 0;
            this.eqd.eqdataHFMidBand.bell.type = 5;
            this.eqd.eqdataHFMidBand.bell.freq = (float)this.FrequencyValue3;
            this.eqd.eqdataHFMidBand.bell.boValidQInit = false;
            this.eqd.eqdataHFMidBand.bell.boValidGainInit = false;
            this.eqd.eqdataHFMidBand.bell.boValidFreqInit = false;
            this.eqd.eqdataHFMidBand.bell.gain = (float)this.GainValue3;
            this.eqd.eqdataHFMidBand.bell.q = (float)this.QValue3;

            this.eqd.eqdataHFMidBand.hs.bypass = 0;
            this.eqd.eqdataHFMidBand.hs.freq = (float)this.FrequencyValue3;
            this.eqd.eqdataHFMidBand.hs.gain = (float)this.GainValue3;
            this.eqd.eqdataHFMidBand.hs.q = (float)this.QValue3;

            this.eqd.eqdataHFMidBand.ls.bypass = 0;
            this.eqd.eqdataHFMidBand.ls.freq = (float)this.FrequencyValue3;
            this.eqd.eqdataHFMidBand.ls.gain = (float)this.GainValue3;
            this.eqd.eqdataHFMidBand.ls.q = (float)this.QValue3;

            // The LP section mirrors the HP one, but its values go into hc rather than lc.
            this.eqd.eqdataLP = default(EQDATA_Class.EQ_DATA);
            eqd.eqdataLP.numlc = 1;
            this.eqd.eqdataLP.hc.bypass = 0;
            this.eqd.eqdataLP.hc.slope = 4;
            this.eqd.eqdataLP.hc.type = 0;
            this.eqd.eqdataLP.hc.freq = (float)FrequencyValueLP;
            this.eqd.eqdataLP.hc.freqMin = 10f;
            this.eqd.eqdataLP.hc.freqMax = 20000f;
            this.eqd.eqdataLP.hc.boValidFreqInit = false;
            // The arrays are allocated last. Before this point, any CalcEQGraphicInd or
            // DrawSumGraph call would be handed, or would read, null buffers.
            arrayHP = new float[NUMBEROFPOINTS];
            arrayLowBand = new float[NUMBEROFPOINTS];
            arrayLowMidBand = new float[NUMBEROFPOINTS];
            arrayHighMidBand = new float[NUMBEROFPOINTS];
            arrayHFBand = new float[NUMBEROFPOINTS];
            arrayLP = new float[NUMBEROFPOINTS];
        }

        /// <summary>
        /// Raised through NotifyUpdate only by FilterValue0 to 3, FrequencyValue0 to 3, GainValue0
        /// to 3 and QValue0 to 3. The bypass, shelf, HP, LP, general and visibility setters do not
        /// raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shows or hides the whole drawing canvas. Hidden, unlike Collapsed, keeps the canvas's
        /// layout space, so hiding it does not resize the control's layout.
        /// </summary>
        public bool IsControlVisible_Value
        {
            get
            {
                return (bool)GetValue(IsControlVisible_Property);
            }
            set
            {
                SetValue(IsControlVisible_Property, value);
                isControlVisible = value;
                if (value == true)
                {
                    this.maincanvas.Visibility = Visibility.Visible;
                }
                else
                {
                    this.maincanvas.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Adds band 0 (arrayLowBand) to the summed curve when positive, then decides which line is
        /// shown. If all six bypass values are 0, the flat BypasedLine replaces the polyline.
        /// Otherwise the polyline is shown. With non-negative values, reaching that branch means
        /// one value is positive, so the stroke is Crimson exactly when GENERALByPassValue is
        /// positive. Example: band 0 at 1, everything else 0 and general 0 gives the polyline in
        /// PolylineBrush.
        /// </summary>
        public int Filter0ByPassValue
        {
            get
            {
                return (int)GetValue(Filter0ByPassProperty);
            }
            set
            {
                SetValue(Filter0ByPassProperty, value);
                // Reading this cached copy gives the same value as Filter0ByPassValue, because
                // SetValue has just stored it.
                localLowBandBypassValue = value;
                if (this.HPByPassValue == 0 && localLowBandBypassValue == 0 && Filter1ByPassValue == 0 &&
                    Filter2ByPassValue == 0 && Filter3ByPassValue == 0 && LPByPassValue == 0)
                {
                    // The polyline is hidden, not emptied. DrawSumGraph below still rebuilds it,
                    // and with every bypass at 0 each of its 360 points lands at Y 280.
                    polyline.Visibility = Visibility.Hidden;
                    BypasedLine.Visibility = Visibility.Visible;
                    polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((GENERALByPassValue > 0) &&
                        (HPByPassValue > 0 || Filter0ByPassValue > 0 || Filter1ByPassValue > 0 || Filter2ByPassValue > 0 || localHFBypassValue > 0 || LPByPassValue > 0))
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                // Only a redraw is needed here: bypass values decide which arrays DrawSumGraph
                // adds, not what the arrays contain.
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same visibility rules as Filter0ByPassValue, for band 1 (arrayLowMidBand). DrawSumGraph
        /// runs both before and after the visibility update; each run clears and rebuilds the
        /// points, so the second run's points are what remains.
        /// </summary>
        public int Filter1ByPassValue
        {
            get
            {
                return (int)GetValue(Filter1ByPassProperty);
            }
            set
            {
                SetValue(Filter1ByPassProperty, value);
                localLowMidBandBypassValue = value;
                DrawSumGraph();
                if (this.HPByPassValue == 0 && this.Filter0ByPassValue == 0 && this.localLowMidBandBypassValue == 0 &&
                    this.Filter2ByPassValue == 0 && this.Filter3ByPassValue == 0 && this.LPByPassValue == 0)
                {
                    this.polyline.Visibility = Visibility.Hidden;
                    this.BypasedLine.Visibility = Visibility.Visible;
                    this.polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((this.GENERALByPassValue > 0) &&
                        (this.HPByPassValue > 0 || this.Filter0ByPassValue > 0 || this.Filter1ByPassValue > 0 || this.Filter2ByPassValue > 0 || this.localHFBypassValue > 0 || this.LPByPassValue > 0))
                    {
                        this.BypasedLine.Visibility = Visibility.Hidden;
                        this.polyline.Visibility = Visibility.Visible;
                        this.polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        this.BypasedLine.Visibility = Visibility.Hidden;
                        this.polyline.Visibility = Visibility.Visible;
                        this.polyline.Stroke = this.PolylineBrush;
                    }
                }
                this.DrawSumGraph();
            }
        }

        /// <summary>
        /// Same rules for band 2 (arrayHighMidBand), with the freshly stored
        /// localHighMidBandBypassValue standing in for the new value.
        /// </summary>
        public int Filter2ByPassValue
        {
            get
            {
                return (int)GetValue(Filter2ByPassProperty);
            }
            set
            {
                SetValue(Filter2ByPassProperty, value);
                localHighMidBandBypassValue = value;
                if (this.HPByPassValue == 0 && Filter0ByPassValue == 0 && Filter1ByPassValue == 0 &&
                    localHighMidBandBypassValue == 0 && Filter3ByPassValue == 0 && LPByPassValue == 0)
                {
                    polyline.Visibility = Visibility.Hidden;
                    BypasedLine.Visibility = Visibility.Visible;
                    polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((GENERALByPassValue > 0) &&
                        (HPByPassValue > 0 || Filter0ByPassValue > 0 || Filter1ByPassValue > 0 || Filter2ByPassValue > 0 || localHFBypassValue > 0 || LPByPassValue > 0))
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same rules for band 3 (arrayHFBand). Its cache localHFBypassValue is the value every
        /// bypass setter's stroke test reads for band 3, and it changes only when this setter runs.
        /// </summary>
        public int Filter3ByPassValue
        {
            get
            {
                return (int)GetValue(Filter3ByPassProperty);
            }
            set
            {
                SetValue(Filter3ByPassProperty, value);
                localHFBypassValue = value;
                if (HPByPassValue == 0 && Filter0ByPassValue == 0 && Filter1ByPassValue == 0 &&
                    Filter2ByPassValue == 0 && localHFBypassValue == 0 && LPByPassValue == 0)
                {
                    polyline.Visibility = Visibility.Hidden;
                    BypasedLine.Visibility = Visibility.Visible;
                    polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((GENERALByPassValue > 0) &&
                        (HPByPassValue > 0 || Filter0ByPassValue > 0 || Filter1ByPassValue > 0 || Filter2ByPassValue > 0 || localHFBypassValue > 0 || LPByPassValue > 0))
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Stores the flag, raises PropertyChanged and caches it in localfilter0. It does not
        /// recompute or redraw the curve. FilterValue1 to 3 below do the same with localfilter1 to
        /// 3.
        /// </summary>
        public bool FilterValue0
        {
            get
            {
                return (bool)GetValue(FilterProperty0);
            }
            set
            {
                SetValue(FilterProperty0, value);
                NotifyUpdate("FilterValue0");
                localfilter0 = value;
            }
        }

        public bool FilterValue1
        {
            get
            {
                return (bool)GetValue(FilterProperty1);
            }
            set
            {
                SetValue(FilterProperty1, value);
                NotifyUpdate("FilterValue1");
                localfilter1 = value;
            }
        }

        public bool FilterValue2
        {
            get
            {
                return (bool)GetValue(FilterProperty2);
            }
            set
            {
                SetValue(FilterProperty2, value);
                NotifyUpdate("FilterValue2");
                localfilter2 = value;
            }
        }

        public bool FilterValue3
        {
            get
            {
                return (bool)GetValue(FilterProperty3);
            }
            set
            {
                SetValue(FilterProperty3, value);
                NotifyUpdate("FilterValue3");
                localfilter3 = value;
            }
        }

        /// <summary>
        /// Rebuilds the whole band-0 section from the new frequency and the current GainValue0 and
        /// QValue0, applies the low-shelf rule, recomputes arrayLowBand and redraws.
        /// PropertyChanged is raised before SetValue, so a handler that reads FrequencyValue0
        /// during the event sees the previous value.
        /// </summary>
        public double FrequencyValue0
        {
            get
            {
                return (double)GetValue(FrequencyProperty0);
            }
            set
            {

                NotifyUpdate("FrequencyValue0");
                SetValue(FrequencyProperty0, value);
                localfrequency0 = value;
                // All three sections of the band get the same frequency, gain and Q. The bell
                // section's boValid flags are cleared again on every change.
                this.eqd.eqdataLowBand.numbell = 1;
                this.eqd.eqdataLowBand.bell.bypass = 0;
                this.eqd.eqdataLowBand.bell.type = 5;
                this.eqd.eqdataLowBand.bell.freq = (float)localfrequency0;
                this.eqd.eqdataLowBand.bell.boValidQInit = false;
                this.eqd.eqdataLowBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowBand.bell.boValidFreqInit = false;
                this.eqd.eqdataLowBand.bell.gain = (float)this.GainValue0;
                this.eqd.eqdataLowBand.bell.q = (float)this.QValue0;

                this.eqd.eqdataLowBand.hs.bypass = 0;
                this.eqd.eqdataLowBand.hs.freq = (float)localfrequency0;
                this.eqd.eqdataLowBand.hs.gain = (float)this.GainValue0;
                this.eqd.eqdataLowBand.hs.q = (float)this.QValue0;

                this.eqd.eqdataLowBand.ls.bypass = 0;
                this.eqd.eqdataLowBand.ls.freq = (float)localfrequency0;
                this.eqd.eqdataLowBand.ls.gain = (float)this.GainValue0;
                this.eqd.eqdataLowBand.ls.q = (float)this.QValue0;
                // With the low shelf on, only the ls section keeps the band's gain; zeroing bell
                // and hs leaves a shelf-only curve for band 0. The frequency is not touched here,
                // so the shelf sits at the new frequency.
                if (LowBandShelfValue > 0)
                {
                    this.eqd.eqdataLowBand.bell.gain = 0.0f;
                    this.eqd.eqdataLowBand.hs.gain = 0.0f;
                }
                // The boolean argument follows LowBandShelfValue. Band index 1 and the constant
                // range arguments are the same in every band-0 call.
                if (LowBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, true, arrayLowBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, false, arrayLowBand);

                DrawSumGraph();

            }
        }

        /// <summary>
        /// Same as FrequencyValue0 for band 1, writing eqdataLowMidBand into arrayLowMidBand with
        /// band index 2. There is no shelf handling, so the flag passed is false.
        /// </summary>
        public double FrequencyValue1
        {
            get
            {
                return (double)GetValue(FrequencyProperty1);
            }
            set
            {

                NotifyUpdate("FrequencyValue1");
                SetValue(FrequencyProperty1, value);
                localfrequency1 = value;

                this.eqd.eqdataLowMidBand.numbell = 1;
                this.eqd.eqdataLowMidBand.bell.bypass = 0;
                this.eqd.eqdataLowMidBand.bell.type = 5;
                this.eqd.eqdataLowMidBand.bell.boValidQInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataLowMidBand.bell.gain = (float)this.GainValue1;
                this.eqd.eqdataLowMidBand.bell.q = (float)this.QValue1;

                this.eqd.eqdataLowMidBand.hs.bypass = 0;
                this.eqd.eqdataLowMidBand.hs.gain = (float)this.GainValue1;
                this.eqd.eqdataLowMidBand.hs.q = (float)this.QValue1;

                this.eqd.eqdataLowMidBand.ls.bypass = 0;
                this.eqd.eqdataLowMidBand.ls.gain = (float)this.GainValue1;
                this.eqd.eqdataLowMidBand.ls.q = (float)this.QValue1;

                // Frequencies are assigned after the gains and Qs. The order makes no difference,
                // because nothing is computed until CalcEQGraphicInd runs below.
                this.eqd.eqdataLowMidBand.bell.freq = (float)localfrequency1;
                this.eqd.eqdataLowMidBand.hs.freq = (float)localfrequency1;
                this.eqd.eqdataLowMidBand.ls.freq = (float)localfrequency1;

                this.eqd.CalcEQGraphicInd(eqd.eqdataLowMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 2, false, arrayLowMidBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as FrequencyValue1 for band 2, writing eqdataHighMidBand into arrayHighMidBand with
        /// band index 3.
        /// </summary>
        public double FrequencyValue2
        {
            get
            {
                return (double)GetValue(FrequencyProperty2);
            }
            set
            {
                NotifyUpdate("FrequencyValue2");
                SetValue(FrequencyProperty2, value);
                localfrequency2 = value;

                this.eqd.eqdataHighMidBand.numbell = 1;
                this.eqd.eqdataHighMidBand.bell.bypass = 0;
                this.eqd.eqdataHighMidBand.bell.type = 5;
                this.eqd.eqdataHighMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHighMidBand.bell.gain = (float)this.GainValue2;
                this.eqd.eqdataHighMidBand.bell.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.hs.bypass = 0;
                this.eqd.eqdataHighMidBand.hs.gain = (float)this.GainValue2;
                this.eqd.eqdataHighMidBand.hs.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.ls.bypass = 0;
                this.eqd.eqdataHighMidBand.ls.gain = (float)this.GainValue2;
                this.eqd.eqdataHighMidBand.ls.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.bell.freq = (float)localfrequency2;
                this.eqd.eqdataHighMidBand.hs.freq = (float)localfrequency2;
                this.eqd.eqdataHighMidBand.ls.freq = (float)localfrequency2;

                this.eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 3, false, arrayHighMidBand);
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as FrequencyValue0 for band 3, writing eqdataHFMidBand into arrayHFBand with band
        /// index 4; its shelf mode follows HFBandShelfValue.
        /// </summary>
        public double FrequencyValue3
        {
            get
            {
                return (double)GetValue(FrequencyProperty3);
            }
            set
            {
                NotifyUpdate("FrequencyValue3");
                SetValue(FrequencyProperty3, value);
                localfrequency3 = value;

                this.eqd.eqdataHFMidBand.numbell = 1;
                this.eqd.eqdataHFMidBand.bell.bypass = 0;
                this.eqd.eqdataHFMidBand.bell.type = 5;
                this.eqd.eqdataHFMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHFMidBand.bell.gain = (float)this.GainValue3;
                this.eqd.eqdataHFMidBand.bell.q = (float)this.QValue3;

                this.eqd.eqdataHFMidBand.hs.bypass = 0;
                this.eqd.eqdataHFMidBand.hs.gain = (float)this.GainValue3;
                this.eqd.eqdataHFMidBand.hs.q = (float)this.QValue3;

                this.eqd.eqdataHFMidBand.ls.bypass = 0;
                this.eqd.eqdataHFMidBand.ls.gain = (float)this.GainValue3;
                this.eqd.eqdataHFMidBand.ls.q = (float)this.QValue3;

                this.eqd.eqdataHFMidBand.bell.freq = (float)localfrequency3;
                this.eqd.eqdataHFMidBand.hs.freq = (float)localfrequency3;
                this.eqd.eqdataHFMidBand.ls.freq = (float)localfrequency3;
                // With the HF shelf on, bell and ls gains are zeroed so only the hs section keeps
                // the gain. This mirrors the low band, where ls is the section kept.
                if (HFBandShelfValue > 0)
                {
                    this.eqd.eqdataHFMidBand.bell.gain = 0.0f;
                    this.eqd.eqdataHFMidBand.ls.gain = 0.0f;
                }
                if (HFBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, true, arrayHFBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, false, arrayHFBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Changes only the lc cutoff of the HP section, leaving slope, type and range as the
        /// constructor set them, then recomputes arrayHP with band index 0 and redraws. The lower
        /// bound passed is 10 rather than the 20 used for the parametric bands. No PropertyChanged
        /// is raised.
        /// </summary>
        public double FrequencyValueHP
        {
            get
            {
                return (double)GetValue(FrequencyPropertyHP);
            }
            set
            {
                SetValue(FrequencyPropertyHP, value);
                localfrequencyHP = value;
                this.eqd.eqdataHP.lc.freq = (float)localfrequencyHP;
                this.eqd.CalcEQGraphicInd(eqd.eqdataHP, 44100f, 10f, 20000f, NUMBEROFPOINTS, 0, 0, false, arrayHP);
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as FrequencyValueHP, applied to the hc cutoff of the LP section, with band index 5,
        /// filling arrayLP.
        /// </summary>
        public double FrequencyValueLP
        {
            get
            {
                return (double)GetValue(FrequencyPropertyLP);
            }
            set
            {
                SetValue(FrequencyPropertyLP, value);
                localfrequencyLP = value;
                this.eqd.eqdataLP.hc.freq = (float)localfrequencyLP;
                this.eqd.CalcEQGraphicInd(eqd.eqdataLP, 44100f, 10f, 20000f, NUMBEROFPOINTS, 0, 5, false, arrayLP);
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Rebuilds band 0 with the new gain and the current FrequencyValue0 and QValue0, applies
        /// the low-shelf rule, recomputes arrayLowBand and redraws. Unlike the frequency setters,
        /// SetValue runs before PropertyChanged, so handlers see the new value.
        /// </summary>
        public double GainValue0
        {
            get
            {
                return (double)GetValue(GainProperty0);
            }
            set
            {
                SetValue(GainProperty0, value);
                NotifyUpdate("GainValue0");
                localgain0 = value;
                this.eqd.eqdataLowBand.numbell = 1;
                this.eqd.eqdataLowBand.bell.bypass = 0;
                this.eqd.eqdataLowBand.bell.type = 5;
                this.eqd.eqdataLowBand.bell.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.bell.boValidQInit = false;
                this.eqd.eqdataLowBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowBand.bell.boValidFreqInit = false;
                this.eqd.eqdataLowBand.bell.q = (float)this.QValue0;

                this.eqd.eqdataLowBand.hs.bypass = 0;
                this.eqd.eqdataLowBand.hs.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.hs.q = (float)this.QValue0;

                this.eqd.eqdataLowBand.ls.bypass = 0;
                this.eqd.eqdataLowBand.ls.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.ls.q = (float)this.QValue0;
                // The gain comes from localgain0, the same field LowBandShelfValue restores from.
                // Example: GainValue0 = 6 with the shelf on leaves ls.gain at 6 and bell.gain and
                // hs.gain at 0; turning the shelf off sets all three back to 6.
                this.eqd.eqdataLowBand.bell.gain = (float)this.localgain0;
                this.eqd.eqdataLowBand.hs.gain = (float)this.localgain0;
                this.eqd.eqdataLowBand.ls.gain = (float)this.localgain0;
                if (LowBandShelfValue > 0)
                {
                    this.eqd.eqdataLowBand.bell.gain = 0.0f;
                    this.eqd.eqdataLowBand.hs.gain = 0.0f;
                }
                if (LowBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, true, arrayLowBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, false, arrayLowBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as GainValue0 for band 1 (eqdataLowMidBand, arrayLowMidBand, index 2), with no
        /// shelf handling.
        /// </summary>
        public double GainValue1
        {
            get
            {
                return (double)GetValue(GainProperty1);

            }
            set
            {
                SetValue(GainProperty1, value);
                NotifyUpdate("GainValue1");
                localgain1 = value;

                this.eqd.eqdataLowMidBand.numbell = 1;
                this.eqd.eqdataLowMidBand.bell.bypass = 0;
                this.eqd.eqdataLowMidBand.bell.type = 5;
                this.eqd.eqdataLowMidBand.bell.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.bell.boValidQInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataLowMidBand.bell.q = (float)this.QValue1;

                this.eqd.eqdataLowMidBand.hs.bypass = 0;
                this.eqd.eqdataLowMidBand.hs.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.hs.q = (float)this.QValue1;

                this.eqd.eqdataLowMidBand.ls.bypass = 0;
                this.eqd.eqdataLowMidBand.ls.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.ls.q = (float)this.QValue1;
                this.eqd.eqdataLowMidBand.bell.gain = (float)localgain1;
                this.eqd.eqdataLowMidBand.hs.gain = (float)localgain1;
                this.eqd.eqdataLowMidBand.ls.gain = (float)localgain1;


                this.eqd.CalcEQGraphicInd(eqd.eqdataLowMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 2, false, arrayLowMidBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as GainValue1 for band 2 (eqdataHighMidBand, arrayHighMidBand, index 3).
        /// </summary>
        public double GainValue2
        {
            get
            {
                return (double)GetValue(GainProperty2);

            }
            set
            {
                SetValue(GainProperty2, value);
                NotifyUpdate("GainValue2");
                localgain2 = value;

                this.eqd.eqdataHighMidBand.numbell = 1;
                this.eqd.eqdataHighMidBand.bell.bypass = 0;
                this.eqd.eqdataHighMidBand.bell.type = 5;
                this.eqd.eqdataHighMidBand.bell.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHighMidBand.bell.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.hs.bypass = 0;
                this.eqd.eqdataHighMidBand.hs.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.hs.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.ls.bypass = 0;
                this.eqd.eqdataHighMidBand.ls.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.ls.q = (float)this.QValue2;
                this.eqd.eqdataHighMidBand.bell.gain = (float)localgain2;
                this.eqd.eqdataHighMidBand.hs.gain = (float)localgain2;
                this.eqd.eqdataHighMidBand.ls.gain = (float)localgain2;

                this.eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 3, false, arrayHighMidBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as GainValue0 for band 3 (eqdataHFMidBand, arrayHFBand, index 4), with the HF shelf
        /// rule that keeps only hs.gain.
        /// </summary>
        public double GainValue3
        {
            get
            {
                return (double)GetValue(GainProperty3);

            }
            set
            {
                SetValue(GainProperty3, value);
                NotifyUpdate("GainValue3");
                localgain3 = value;

                this.eqd.eqdataHFMidBand.numbell = 1;
                this.eqd.eqdataHFMidBand.bell.bypass = 0;
                this.eqd.eqdataHFMidBand.bell.type = 5;
                this.eqd.eqdataHFMidBand.bell.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHFMidBand.bell.q = (float)this.QValue3;

                this.eqd.eqdataHFMidBand.hs.bypass = 0;
                this.eqd.eqdataHFMidBand.hs.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.hs.q = (float)this.QValue3;

                this.eqd.eqdataHFMidBand.ls.bypass = 0;
                this.eqd.eqdataHFMidBand.ls.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.ls.q = (float)this.QValue3;
                this.eqd.eqdataHFMidBand.bell.gain = (float)localgain3;
                this.eqd.eqdataHFMidBand.hs.gain = (float)localgain3;
                this.eqd.eqdataHFMidBand.ls.gain = (float)localgain3;
                if (HFBandShelfValue > 0)
                {
                    this.eqd.eqdataHFMidBand.bell.gain = 0.0f;
                    this.eqd.eqdataHFMidBand.ls.gain = 0.0f;
                }
                if (HFBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, true, arrayHFBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, false, arrayHFBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Stores the general bypass and chooses line and stroke. A positive value shows the
        /// polyline in Crimson whatever the band values are. A zero or negative value shows the
        /// flat BypasedLine when all six band bypass values are 0, and otherwise the polyline in
        /// PolylineBrush. DrawSumGraph does not read this value, so the curve's shape stays the
        /// same; only its look changes.
        /// </summary>
        public int GENERALByPassValue
        {
            get
            {
                return (int)GetValue(GENERALByPassProperty);
            }
            set
            {
                // Depends only on the six band bypass values, so computing it before SetValue
                // gives the same result as after.
                bool checkedState = true;
                if (this.HPByPassValue == 0 && this.Filter0ByPassValue == 0 && this.Filter1ByPassValue == 0 &&
                    this.Filter2ByPassValue == 0 && this.Filter3ByPassValue == 0 && this.LPByPassValue == 0)
                {
                    checkedState = true;
                }
                else
                {
                    checkedState = false;
                }
                SetValue(GENERALByPassProperty, value);
                generalByPass = value;
                if (generalByPass > 0)
                {
                    this.BypasedLine.Visibility = Visibility.Hidden;
                    if (!checkedState)
                    {
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                }
                else
                {
                    if (checkedState)
                    {
                        this.BypasedLine.Visibility = Visibility.Visible;
                        polyline.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Switches band 3 between shelf and full mode and recomputes arrayHFBand. When positive,
        /// bell and ls gains are zeroed, leaving hs, and the flag passed is true; frequency and Q
        /// stay as they are. Otherwise all three gains and frequencies come back from localgain3
        /// and localfrequency3. Those hold the last values set through GainValue3 and
        /// FrequencyValue3, or 0.0 if those setters never ran.
        /// </summary>
        public int HFBandShelfValue
        {
            get
            {
                return (int)GetValue(HFBandShelfProperty);
            }
            set
            {
                SetValue(HFBandShelfProperty, value);
                localHFBandShelfValue = value;
                if (value > 0)
                {
                    this.eqd.eqdataHFMidBand.bell.gain = 0.0f;
                    this.eqd.eqdataHFMidBand.ls.gain = 0.0f;
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, true, arrayHFBand);
                    DrawSumGraph();
                }
                else
                {
                    this.eqd.eqdataHFMidBand.bell.gain = (float)this.localgain3;
                    this.eqd.eqdataHFMidBand.bell.freq = (float)this.localfrequency3;
                    this.eqd.eqdataHFMidBand.ls.gain = (float)this.localgain3;
                    this.eqd.eqdataHFMidBand.ls.freq = (float)this.localfrequency3;
                    this.eqd.eqdataHFMidBand.hs.gain = (float)this.localgain3;
                    this.eqd.eqdataHFMidBand.hs.freq = (float)this.localfrequency3;
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, false, arrayHFBand);
                    DrawSumGraph();
                }
            }
        }

        /// <summary>
        /// Adds arrayHP to the summed curve when positive. Visibility and stroke follow the rules
        /// described for Filter0ByPassValue.
        /// </summary>
        public int HPByPassValue
        {
            get
            {
                return (int)GetValue(HPByPassProperty);
            }
            set
            {
                SetValue(HPByPassProperty, value);
                localHPBypassValue = value;
                if (localHPBypassValue == 0 && Filter0ByPassValue == 0 && Filter1ByPassValue == 0 &&
                    Filter2ByPassValue == 0 && Filter3ByPassValue == 0 && LPByPassValue == 0)
                {
                    polyline.Visibility = Visibility.Hidden;
                    BypasedLine.Visibility = Visibility.Visible;
                    polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((GENERALByPassValue > 0) &&
                        (HPByPassValue > 0 || Filter0ByPassValue > 0 || Filter1ByPassValue > 0 || Filter2ByPassValue > 0 || localHFBypassValue > 0 || LPByPassValue > 0))
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Band-0 counterpart of HFBandShelfValue. A positive value keeps only ls.gain and passes
        /// true; otherwise gains and frequencies come back from localgain0 and localfrequency0.
        /// DrawSumGraph also reads this value to weight arrayLowBand by 7.65 instead of about 3.83.
        /// </summary>
        public int LowBandShelfValue
        {
            get
            {
                return (int)GetValue(LowBandShelfProperty);
            }
            set
            {
                SetValue(LowBandShelfProperty, value);
                localLowBandShelfValue = value;
                if (value > 0)
                {
                    this.eqd.eqdataLowBand.bell.gain = 0.0f;
                    this.eqd.eqdataLowBand.hs.gain = 0.0f;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, true, arrayLowBand);
                    DrawSumGraph();
                }
                else
                {
                    this.eqd.eqdataLowBand.bell.gain = (float)this.localgain0;
                    this.eqd.eqdataLowBand.bell.freq = (float)this.localfrequency0;
                    this.eqd.eqdataLowBand.ls.gain = (float)this.localgain0;
                    this.eqd.eqdataLowBand.ls.freq = (float)this.localfrequency0;
                    this.eqd.eqdataLowBand.hs.gain = (float)this.localgain0;
                    this.eqd.eqdataLowBand.hs.freq = (float)this.localfrequency0;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, false, arrayLowBand);
                    DrawSumGraph();
                }
            }
        }

        /// <summary>
        /// Adds arrayLP to the summed curve when positive, with the same visibility rules. As in
        /// Filter1ByPassValue, DrawSumGraph runs before and after the visibility update.
        /// </summary>
        public int LPByPassValue
        {
            get
            {
                return (int)GetValue(LPByPassProperty);
            }
            set
            {
                SetValue(LPByPassProperty, value);
                localLPBypassValue = value;
                DrawSumGraph();
                if (HPByPassValue == 0 && Filter0ByPassValue == 0 && Filter1ByPassValue == 0 &&
                    Filter2ByPassValue == 0 && Filter3ByPassValue == 0 && localLPBypassValue == 0)
                {
                    BypasedLine.Visibility = Visibility.Visible;
                    polyline.Visibility = Visibility.Hidden;
                    polyline.Stroke = Brushes.Crimson;
                }
                else
                {
                    if ((GENERALByPassValue > 0) &&
                        (HPByPassValue > 0 || Filter0ByPassValue > 0 || Filter1ByPassValue > 0 || Filter2ByPassValue > 0 || localHFBypassValue > 0 || LPByPassValue > 0))
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = Brushes.Crimson;
                    }
                    else
                    {
                        BypasedLine.Visibility = Visibility.Hidden;
                        polyline.Visibility = Visibility.Visible;
                        polyline.Stroke = PolylineBrush;
                    }
                }
                DrawSumGraph();
            }
        }

        /// <summary>
        /// Rebuilds band 0 with the new Q in all three sections and the current FrequencyValue0 and
        /// GainValue0, applies the low-shelf gain rule, recomputes arrayLowBand and redraws.
        /// </summary>
        public double QValue0
        {
            get
            {
                return (double)GetValue(QProperty0);
            }
            set
            {
                SetValue(QProperty0, value);
                localq0 = value;
                NotifyUpdate("QValue0");
                this.eqd.eqdataLowBand.numbell = 1;
                this.eqd.eqdataLowBand.bell.bypass = 0;
                this.eqd.eqdataLowBand.bell.type = 5;
                this.eqd.eqdataLowBand.bell.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.bell.boValidQInit = false;
                this.eqd.eqdataLowBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowBand.bell.boValidFreqInit = false;
                // The gain is read back from GainValue0 rather than localgain0. Both match as long
                // as gains are only assigned through the GainValue0 setter.
                this.eqd.eqdataLowBand.bell.gain = (float)this.GainValue0;

                this.eqd.eqdataLowBand.hs.bypass = 0;
                this.eqd.eqdataLowBand.hs.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.hs.gain = (float)this.GainValue0;

                this.eqd.eqdataLowBand.ls.bypass = 0;
                this.eqd.eqdataLowBand.ls.freq = (float)this.FrequencyValue0;
                this.eqd.eqdataLowBand.ls.gain = (float)this.GainValue0;
                this.eqd.eqdataLowBand.bell.q = (float)localq0;
                this.eqd.eqdataLowBand.hs.q = (float)localq0;
                this.eqd.eqdataLowBand.ls.q = (float)localq0;
                if (LowBandShelfValue > 0)
                {
                    this.eqd.eqdataLowBand.bell.gain = 0.0f;
                    this.eqd.eqdataLowBand.hs.gain = 0.0f;
                }
                if (LowBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, true, arrayLowBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 1, false, arrayLowBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as QValue0 for band 1 (eqdataLowMidBand, arrayLowMidBand, index 2), with no shelf
        /// handling.
        /// </summary>
        public double QValue1
        {
            get
            {
                return (double)GetValue(QProperty1);

            }
            set
            {
                SetValue(QProperty1, value);
                localq1 = value;
                NotifyUpdate("QValue1");
                this.eqd.eqdataLowMidBand.numbell = 1;
                this.eqd.eqdataLowMidBand.bell.bypass = 0;
                this.eqd.eqdataLowMidBand.bell.type = 5;
                this.eqd.eqdataLowMidBand.bell.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.bell.boValidQInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataLowMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataLowMidBand.bell.gain = (float)this.GainValue1;

                this.eqd.eqdataLowMidBand.hs.bypass = 0;
                this.eqd.eqdataLowMidBand.hs.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.hs.gain = (float)this.GainValue1;

                this.eqd.eqdataLowMidBand.ls.bypass = 0;
                this.eqd.eqdataLowMidBand.ls.freq = (float)this.FrequencyValue1;
                this.eqd.eqdataLowMidBand.ls.gain = (float)this.GainValue1;
                this.eqd.eqdataLowMidBand.bell.q = (float)localq1;
                this.eqd.eqdataLowMidBand.hs.q = (float)localq1;
                this.eqd.eqdataLowMidBand.ls.q = (float)localq1;

                this.eqd.CalcEQGraphicInd(eqd.eqdataLowMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 2, false, arrayLowMidBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as QValue1 for band 2 (eqdataHighMidBand, arrayHighMidBand, index 3).
        /// </summary>
        public double QValue2
        {
            get
            {
                return (double)GetValue(QProperty2);

            }
            set
            {
                SetValue(QProperty2, value);
                localq2 = value;
                NotifyUpdate("QValue2");
                this.eqd.eqdataHighMidBand.numbell = 1;
                this.eqd.eqdataHighMidBand.bell.bypass = 0;
                this.eqd.eqdataHighMidBand.bell.type = 5;
                this.eqd.eqdataHighMidBand.bell.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHighMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHighMidBand.bell.gain = (float)this.GainValue2;

                this.eqd.eqdataHighMidBand.hs.bypass = 0;
                this.eqd.eqdataHighMidBand.hs.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.hs.gain = (float)this.GainValue2;
                this.eqd.eqdataHighMidBand.hs.q = (float)this.QValue2;

                this.eqd.eqdataHighMidBand.ls.bypass = 0;
                this.eqd.eqdataHighMidBand.ls.freq = (float)this.FrequencyValue2;
                this.eqd.eqdataHighMidBand.ls.gain = (float)this.GainValue2;
                this.eqd.eqdataHighMidBand.bell.q = (float)localq2;
                this.eqd.eqdataHighMidBand.hs.q = (float)localq2;
                this.eqd.eqdataHighMidBand.ls.q = (float)localq2;

                this.eqd.CalcEQGraphicInd(eqd.eqdataHighMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 3, false, arrayHighMidBand);

                DrawSumGraph();
            }
        }

        /// <summary>
        /// Same as QValue0 for band 3 (eqdataHFMidBand, arrayHFBand, index 4), with the HF shelf
        /// rule that zeroes bell and ls gains.
        /// </summary>
        public double QValue3
        {
            get
            {
                return (double)GetValue(QProperty3);

            }
            set
            {
                SetValue(QProperty3, value);
                localq3 = value;
                NotifyUpdate("QValue3");
                this.eqd.eqdataHFMidBand.numbell = 1;
                this.eqd.eqdataHFMidBand.bell.bypass = 0;
                this.eqd.eqdataHFMidBand.bell.type = 5;
                this.eqd.eqdataHFMidBand.bell.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.bell.boValidQInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidGainInit = false;
                this.eqd.eqdataHFMidBand.bell.boValidFreqInit = false;
                this.eqd.eqdataHFMidBand.bell.gain = (float)this.GainValue3;

                this.eqd.eqdataHFMidBand.hs.bypass = 0;
                this.eqd.eqdataHFMidBand.hs.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.hs.gain = (float)this.GainValue3;

                this.eqd.eqdataHFMidBand.ls.bypass = 0;
                this.eqd.eqdataHFMidBand.ls.freq = (float)this.FrequencyValue3;
                this.eqd.eqdataHFMidBand.ls.gain = (float)this.GainValue3;
                this.eqd.eqdataHFMidBand.bell.q = (float)localq3;
                this.eqd.eqdataHFMidBand.hs.q = (float)localq3;
                this.eqd.eqdataHFMidBand.ls.q = (float)localq3;

                if (HFBandShelfValue > 0)
                {
                    this.eqd.eqdataHFMidBand.bell.gain = 0.0f;
                    this.eqd.eqdataHFMidBand.ls.gain = 0.0f;
                }
                if (HFBandShelfValue > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, true, arrayHFBand);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, 4, false, arrayHFBand);

                DrawSumGraph();
            }
        }
        /// <summary>
        /// Smaller-scale variant of DrawSumGraph over the same arrays and bypass tests. X equals
        /// the index, and only X up to 350 is kept, so 351 points. Y is 130 minus the weighted sum,
        /// with no vertical test. With k = 65/36 ≈ 1.806 and W = 3, the weights are k/2 ≈ 0.903 for
        /// HP, W/1.65 ≈ 1.818 for parametric bands, 6 for a band in shelf mode, and k for LP.
        /// </summary>
        public void DrawSumGraph1()
        {
            float spm = 65;
            float k = spm / 36;
            float W = 3;
            Point myPoint;
            myPoint = new Point();
            float hpVal = 0.0f;
            float filterVal0 = 0.0f;
            float filterVal1 = 0.0f;
            float filterVal2 = 0.0f;
            float filterVal3 = 0.0f;
            float lpVal = 0.0f;
            polyline.Points.Clear();
            for (int i = 0; i < 360; ++i)
            {
                hpVal = 0.0f;
                filterVal0 = 0.0f;
                filterVal1 = 0.0f;
                filterVal2 = 0.0f;
                filterVal3 = 0.0f;
                lpVal = 0.0f;
                myPoint.X = i;
                if (HPByPassValue > 0)
                {
                    hpVal = (k / 2) * (hpVal + arrayHP[i]);//first filter
                }
                if (Filter0ByPassValue > 0)
                {
                    if (LowBandShelfValue > 0)
                        filterVal0 = ((float)(W * 2)) * (filterVal0 + arrayLowBand[i]);
                    else
                        filterVal0 = ((float)(W / 1.65)) * (filterVal0 + arrayLowBand[i]);//second filter
                }
                if (Filter1ByPassValue > 0)
                {
                    filterVal1 = ((float)(W / 1.65)) * (filterVal1 + arrayLowMidBand[i]);//third filter
                }
                if (Filter2ByPassValue > 0)
                {
                    filterVal2 = ((float)(W / 1.65)) * (filterVal2 + arrayHighMidBand[i]);//fourth filter
                }
                if (Filter3ByPassValue > 0)
                {
                    if (HFBandShelfValue > 0)
                        filterVal3 = ((float)(W * 2)) * (filterVal3 + arrayHFBand[i]);
                    else
                        filterVal3 = ((float)(W / 1.65)) * (filterVal3 + arrayHFBand[i]);//fifth filter
                }
                if (LPByPassValue > 0)
                {
                    lpVal = k * (lpVal + arrayLP[i]);
                }
                // Example: only HP active with arrayHP[i] = -20 gives 0.903 × -20 ≈ -18.06 and Y ≈
                // 148.1. Every Y is kept here, however large.
                myPoint.Y = 130.0f + (-1.0f) * (float)(hpVal + filterVal0 + filterVal1 + filterVal2 + filterVal3 + lpVal);
                if (myPoint.X <= 350)
                    polyline.Points.Add(myPoint);
            }
        }

        /// <summary>
        /// Rebuilds the polyline from the six curve arrays. For each index i from 0 to 359, X is 2i
        /// and Y is 280 minus the weighted sum of the arrays of bands whose bypass value is
        /// positive; bands at 0 add nothing. Points with Y at or below 0, or above 560, are
        /// dropped, and the polyline joins the remaining neighbours with straight segments. No
        /// array is recomputed here, so a change to band parameters needs CalcEQGraphicInd first.
        /// </summary>
        public void DrawSumGraph()
        {
            float spm = 165;
            // k = 165/36 ≈ 4.583 gives an HP weight of k/5.8 ≈ 0.790 and an LP weight of k/2 ≈
            // 2.292. W = 9 gives W/2.35 ≈ 3.830 for the parametric bands and W × 0.85 = 7.65 for a
            // band in shelf mode.
            float k = spm / 36;
            float W = 9;
            Point myPoint;
            myPoint = new Point();
            float hpVal = 0.0f;
            float filterVal0 = 0.0f;
            float filterVal1 = 0.0f;
            float filterVal2 = 0.0f;
            float filterVal3 = 0.0f;
            float lpVal = 0.0f;
            // Clearing first makes every call replace the curve instead of appending to it.
            polyline.Points.Clear();
            for (int i = 0; i < 360; ++i)
            {
                // Each term is reset for every index, so each "term + array" expression below
                // reduces to the scaled array entry alone.
                hpVal = 0.0f;
                filterVal0 = 0.0f;
                filterVal1 = 0.0f;
                filterVal2 = 0.0f;
                filterVal3 = 0.0f;
                lpVal = 0.0f;
                // X spans 0 to 718, so the X ≤ 840 test below never drops a point; only the Y
                // range does.
                myPoint.X = i * 2;
                if (HPByPassValue > 0)
                {

                    hpVal = ((float)(k / 5.8)) * (hpVal + arrayHP[i]);//first filter
                }
                if (Filter0ByPassValue > 0)
                {
                    // Shelf mode uses 7.65 instead of about 3.83, so a shelf band moves the curve
                    // about twice as far for the same array value.
                    if (LowBandShelfValue > 0)
                        filterVal0 = ((float)(W * 0.85)) * (filterVal0 + arrayLowBand[i]);
                    else
                        filterVal0 = ((float)(W / 2.35)) * (filterVal0 + arrayLowBand[i]);//second filter
                }
                if (Filter1ByPassValue > 0)
                {
                    filterVal1 = ((float)(W / 2.35)) * (filterVal1 + arrayLowMidBand[i]);//third filter
                }
                if (Filter2ByPassValue > 0)
                {
                    filterVal2 = ((float)(W / 2.35)) * (filterVal2 + arrayHighMidBand[i]);//fourth filter
                }
                if (Filter3ByPassValue > 0)
                {
                    if (HFBandShelfValue > 0)
                        filterVal3 = ((float)(W * 0.85)) * (filterVal3 + arrayHFBand[i]);
                    else
                        filterVal3 = ((float)(W / 2.35)) * (filterVal3 + arrayHFBand[i]);//fifth filter
                }
                if (LPByPassValue > 0)
                {
                    lpVal = ((float)(k / 2)) * (lpVal + arrayLP[i]);
                }
                // WPF's Y axis grows downward, so subtracting the sum raises the curve for
                // positive values. Example: only band 1 active with arrayLowMidBand[i] = 6 gives
                // 3.830 × 6 ≈ 22.98 and Y ≈ 257.0. A value of -80 gives Y ≈ 586.4, beyond 560, so
                // that point is dropped.
                myPoint.Y = 280.0f + (-1.0f) * (float)(hpVal + filterVal0 + filterVal1 + filterVal2 + filterVal3 + lpVal);
                if (myPoint.X <= 840 && myPoint.Y <= 560 && myPoint.Y > 0)
                    polyline.Points.Add(myPoint);
            }
        }



        /// <summary>
        /// Computes an analytic magnitude curve for the four parametric bands. Each band becomes a
        /// pair of poles and a pair of zeros of a second-order section, and the combined response
        /// is evaluated at 361 geometrically spaced frequencies. The polyline is cleared first, and
        /// every fourth value is then plotted into it.
        /// </summary>
        private void CalcPolesAndZeros(double freqval0, double gainval0, double qval0, bool filterval0, double freqval1, double gainval1, double qval1, bool filterval1,
            double freqval2, double gainval2, double qval2, bool filterval2, double freqval3, double gainval3, double qval3, bool filterval3)
        {

            double[] FMDB = new double[4];
            double[] gain = new double[4];
            double[] freq = new double[4];
            double[] Q = new double[4];
            double a1 = 0.0708602;
            double a2 = 0.0011271;
            double dBconst = 0.482575;
            polyline.Points.Clear();

            double[] gainval = new double[4]; //Gains

            gainval[0] = gainval0;
            gainval[1] = gainval1;
            gainval[2] = gainval2;
            gainval[3] = gainval3;

            double[] Ql = new double[4]; //Q-filter
            // The Q inputs are scaled by 500 before they enter the FMDB formula.
            Ql[0] = qval0 * 500;
            Ql[1] = qval1 * 500;
            Ql[2] = qval2 * 500;
            Ql[3] = qval3 * 500;

            double[] frequency = new double[4]; //center-cut-boost frequency

            frequency[0] = freqval0;
            frequency[1] = freqval1;
            frequency[2] = freqval2;
            frequency[3] = freqval3;

            double[,] poles = new double[4, 4]; //poles
            double[,] zeros = new double[4, 4]; //zeros
            /*
             * zeros[m,0] = real part z[0]
             * zeros[m,1] = imaginary part z[0]
             * zeros[m,2] = real part z[1]
             * zeros[m,3] = imaginary part z[1]
             *
             * poles are laid out the same way
             */

            int realzero0 = 0;
            int imzero0 = 1;
            int realzero1 = 2;
            int imzero1 = 3;
            int realpole0 = 0;
            int impole0 = 1;
            int realpole1 = 2;
            int impole1 = 3;

            double freq1, dBeval, dBbase;
            double[] freqm = new double[4];
            double[] dBvalues, freqValues;
            double Freqsub = 1.02329299228;

            for (int m = 0; m < 4; m++)
            {
                // FMDB uses the absolute gain, so a cut and a boost of the same size give the same
                // value. gain[m] becomes the linear amplitude ratio: 6 dB gives 10^(6/20) ≈ 1.995,
                // and 0 dB gives exactly 1.
                FMDB[m] = a1 * Math.Abs(gainval[m]) + a2 * Ql[m] + dBconst;
                gain[m] = Math.Pow(10, gainval[m] / 20.0);
                freq[m] = frequency[m];
                // Q[m] is divided by the square root of the linear gain, so for the same FMDB a
                // boost lowers Q[m] and a cut raises it.
                Q[m] = 1.0 / Math.Sqrt(gain[m]) * Math.Sinh(Math.Log(2) / 2 * FMDB[m]);
                // tempo and tempi are the two parts of the discriminant of s² + gain·Q·f·s + f²:
                // (gain·Q·f)² and 4f². tempi is reused unchanged for the zeros below.
                double tempo = Math.Pow(gain[m], 2) * Math.Pow(Q[m], 2) * Math.Pow(freq[m], 2);
                double tempi = 4.0 * Math.Pow(freq[m], 2);
                // Before the halving below, the real parts hold -gain·Q·f, and the imaginary parts
                // ±√(4f² − (gain·Q·f)²) when complex. After dividing everything by 2 they are the
                // two roots of the quadratic.
                poles[m, realpole0] = -gain[m] * Q[m] * freq[m];
                poles[m, realpole1] = poles[m, realpole0];

                // A negative discriminant gives a complex-conjugate pair sharing one real part.
                if (tempi > tempo)
                {
                    poles[m, impole0] = Math.Sqrt(Math.Abs(tempo - tempi));
                    poles[m, impole1] = -poles[m, impole0];
                }
                else // double real root
                {
                    // A zero or positive discriminant gives two real roots, −gain·Q·f ± √(tempo −
                    // tempi) before halving. At equality both roots are −gain·Q·f/2.
                    poles[m, impole0] = 0.0;
                    poles[m, impole1] = 0.0;
                    poles[m, realpole0] += Math.Sqrt(tempo - tempi);
                    poles[m, realpole1] -= Math.Sqrt(tempo - tempi);
                }
                poles[m, realpole0] /= 2.0;
                poles[m, realpole1] /= 2.0;
                poles[m, impole0] /= 2.0;
                poles[m, impole1] /= 2.0;

                // Solve the equation a2*s^2+a1*s+a0 = 0 -> s^2+2*ksi*wn*s+wn^2
                // De = 4-fold delta (<0) ->  (2*ksi*wn)^2-4*(wn^2)
                tempo = Math.Pow(Q[m], 2) * Math.Pow(freq[m], 2);
                // The zeros solve s² + Q·f·s + f², the same quadratic without the gain factor. At
                // 0 dB the gain is 1, so poles and zeros coincide, and that band contributes a
                // ratio of exactly 1, or 0 dB.
                zeros[m, realzero0] = -Q[m] * freq[m];
                zeros[m, realzero1] = zeros[m, realzero0];

                if (tempi > tempo)
                {
                    zeros[m, imzero0] = Math.Sqrt(Math.Abs(tempo - tempi));
                    zeros[m, imzero1] = -zeros[m, imzero0];
                }
                else // double real root
                {
                    zeros[m, imzero0] = 0.0;
                    zeros[m, imzero1] = 0.0;
                    zeros[m, realzero0] += Math.Sqrt(tempo - tempi);
                    zeros[m, realzero1] -= Math.Sqrt(tempo - tempi);
                }
                zeros[m, realzero0] /= 2.0;
                zeros[m, realzero1] /= 2.0;
                zeros[m, imzero0] /= 2.0;
                zeros[m, imzero1] /= 2.0;


            }

            // The frequency grid starts at 10 and is multiplied by Freqsub at each step, giving
            // 10, about 10.233, about 10.471 and so on for 361 points. dBeval and dBbase start at
            // 1 because they are running products.
            freq1 = 10.0f;
            dBeval = 1.0;
            dBbase = 1.0;
            // Both arrays have 401 slots, but the loop writes only indices 0 to 360.
            dBvalues = new double[401];
            freqValues = new double[401];
            // -1 means not yet found. Each freqm entry takes the first grid index whose frequency
            // reaches that band's centre frequency.
            freqm[0] = -1;
            freqm[1] = -1;
            freqm[2] = -1;
            freqm[3] = -1;

            for (int plotPointsY = 0; plotPointsY <= 360; plotPointsY++)
            {
                for (int m = 0; m < 4; m++)
                {
                    // Each factor is the distance from the point j·freq1 on the imaginary axis to
                    // one pole or zero, √(Re² + (freq1 − Im)²). Multiplying over the four bands
                    // gives one product of pole distances and one of zero distances.
                    dBeval *= Math.Sqrt(Math.Pow(poles[m, realpole0], 2) + (Math.Pow((freq1 - poles[m, impole0]), 2)));
                    dBeval *= Math.Sqrt(Math.Pow(poles[m, realpole1], 2) + (Math.Pow((freq1 - poles[m, impole1]), 2)));
                    dBbase *= Math.Sqrt(Math.Pow(zeros[m, realzero0], 2) + (Math.Pow((freq1 - zeros[m, imzero0]), 2)));
                    dBbase *= Math.Sqrt(Math.Pow(zeros[m, realzero1], 2) + (Math.Pow((freq1 - zeros[m, imzero1]), 2)));
                }
                // The log of pole distances over zero distances is negated and offset by 30, so
                // the stored value is 30 plus the combined magnitude in dB. A flat response stores
                // 30 and a 6 dB rise stores 36. The int cast truncates toward zero, so 36.7 is
                // stored as 36.
                dBeval = 20 * Math.Log10(dBeval / dBbase);
                dBeval = (-dBeval) * 1.0f + 30.0f;
                dBvalues[plotPointsY] = (int)dBeval;
                if ((freqm[0] == -1) && (freq1 >= freq[0]))
                    freqm[0] = plotPointsY;
                if ((freqm[1] == -1) && (freq1 >= freq[1]))
                    freqm[1] = plotPointsY;
                if ((freqm[2] == -1) && (freq1 >= freq[2]))
                    freqm[2] = plotPointsY;
                if ((freqm[3] == -1) && (freq1 >= freq[3]))
                    freqm[3] = plotPointsY;

                // Both products are reset to 1 so the next frequency starts a fresh product.
                dBeval = 1.0;
                dBbase = 1.0;
                freqValues[plotPointsY] = freq1;
                freq1 *= Freqsub;
            }
            Point myPoint;
            myPoint = new Point();
            // Only indices 0, 4, …, 360 are plotted, 91 points. X = i/4 uses integer division and
            // runs 0 to 90. Y is the stored value times 1.1, so a flat 30 becomes 33.
            for (int i = 0; i <= 360; i += 4)
            {
                myPoint.X = i / 4;
                myPoint.Y = dBvalues[i];
                myPoint.Y = myPoint.Y * 1.1;
                polyline.Points.Add(myPoint);
            }

        }

        /// <summary>
        /// Raises PropertyChanged with the given property name when at least one handler is
        /// attached; with none attached it does nothing.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Empty handler; a double-click changes no state and draws nothing.
        /// </summary>
        private void OnFGQControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Shows EQSafeBorder for true and collapses it for false, using the standard
        /// BooleanToVisibilityConverter. Unlike the hidden canvas, a collapsed border gives up its
        /// layout space.
        /// </summary>
        public void setSafeBorder(bool IsSafeVisible)
        {
            EQSafeBorder.Visibility = (Visibility)(new BooleanToVisibilityConverter()).Convert(IsSafeVisible, null, null, null);
        }
    }
}
