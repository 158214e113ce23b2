/*
 * Displays and edits the settings of a dynamics section with a compressor, a gate and a side-chain
 * filter, and shows live level meters. Each setting is a dependency property whose CLR setter
 * stores a private copy, raises PropertyChanged, refreshes its label or button and, for settings
 * that shape a curve, redraws the compressor transfer curve, the gate envelope or the side-chain
 * filter response. The filter response is computed by the shared eqd object into array1 and then
 * drawn by DrawPointArray. Clicks on buttons, canvases and OFF labels change no setting
 * themselves; they pass an event id to HardwareEvent on the stored surface object, which must be
 * assigned first. Dynamics_Values turns raw meter readings into bar heights through lookup tables
 * and a peak hold, and marshals them to the UI thread when needed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Galritra.Objects;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for DynamicsControlLarge.xaml
    /// </summary>
    public partial class DynamicsControlLarge : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the side-chain filter settings in eqdataLowBand and computes their response into
        /// array1; the side-chain setters write the bell, hs and ls fields directly before each
        /// recomputation.
        /// </summary>
        public EQDATA_Class eqd; //Must be public to access parameters directly

        /// <summary>
        /// Corner points of the gate envelope, kept between redraws: Apoint ends the attack, Bpoint
        /// ends the hold and Cpoint ends the release, and both gate drawing methods overwrite them.
        /// </summary>
        private Point Apoint;
        private Point Bpoint;
        private Point Cpoint;
        /// <summary>
        /// Scratch points reused by CalcGraph1: aa for each sample of the transfer curve and HV for
        /// the ends of the threshold guide lines.
        /// </summary>
        private Point aa;
        private Point HV;
        /// <summary>
        /// Length in pixels of the curved part around the knee; DrawCompressorGraph sets it to 20
        /// on each soft-knee draw before reading it.
        /// </summary>
        private double shoulder = 15;

        #region DP - Surface Object
        /// <summary>
        /// Registered under the same name as the CLR wrapper Dynamics_SurfaceObjectSV_Value, so
        /// bindings and the wrapper address one value.
        /// </summary>
        public static readonly DependencyProperty Dynamics_SurfaceObj_Property
                                                      = DependencyProperty.Register("Dynamics_SurfaceObjectSV_Value",
                                                      typeof(SurfaceObject), typeof(DynamicsControlLarge));
        #endregion

        /// <summary>
        /// Number of points in the side-chain response; eqd and array1 are sized from it in the
        /// constructor and DrawPointArray loops up to it, so it must not be raised after
        /// construction.
        /// </summary>
        public int NUMBEROFPOINTS = 200;

        /// <summary>
        /// Sets up the filter model before any property setter can run, because the side-chain
        /// setters write into eqd.eqdataLowBand and fill array1. The band is seeded from the
        /// backing fields, whose initializers have already run, so all three filters start at
        /// frequency 20, gain 0 and Q 1.
        /// </summary>
        public DynamicsControlLarge()
        {
            InitializeComponent();
            aa = new Point();
            HV = new Point();
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
            // Same length as the point count, so CalcEQGraphicInd and DrawPointArray can use
            // indexes 0 to NUMBEROFPOINTS - 1.
            array1 = new float[NUMBEROFPOINTS];

            // Resets the band to the default value of EQ_DATA before its fields are filled in one
            // by one.
            eqd.eqdataLowBand = default(EQDATA_Class.EQ_DATA);
            eqd.eqdataLowBand.numbell = 1;
            eqd.eqdataLowBand.bell.bypass = 0;
            eqd.eqdataLowBand.bell.type = 5;
            eqd.eqdataLowBand.bell.freq = sideChain_FreqSV_Value;
            eqd.eqdataLowBand.bell.boValidQInit = false;
            eqd.eqdataLowBand.bell.boValidGainInit = false;
            eqd.eqdataLowBand.bell.boValidFreqInit = false;
            eqd.eqdataLowBand.bell.gain = sideChain_CutBoost_Value;
            eqd.eqdataLowBand.bell.q = sideChain_Q_Value;

            eqd.eqdataLowBand.hs.bypass = 0;
            eqd.eqdataLowBand.hs.freq = sideChain_FreqSV_Value;
            eqd.eqdataLowBand.hs.gain = sideChain_CutBoost_Value;
            eqd.eqdataLowBand.hs.q = sideChain_Q_Value;

            eqd.eqdataLowBand.ls.bypass = 0;
            eqd.eqdataLowBand.ls.freq = sideChain_FreqSV_Value;
            eqd.eqdataLowBand.ls.gain = sideChain_CutBoost_Value;
            eqd.eqdataLowBand.ls.q = sideChain_Q_Value;

            // The gate points start at the origin until DrawGateGraph computes them.
            Apoint = new Point(0, 0);
            Bpoint = new Point(0, 0);
            Cpoint = new Point(0, 0);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when a handler is attached; every setter
        /// except Compressor_Vintage_Value and Dynamics_SurfaceObjectSV_Value calls it.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(fieldName));
        }

        /// <summary>
        /// Replaces the gate grid background with the brush supplied by the caller.
        /// </summary>
        public void SetGateGridVisual(VisualBrush vb)
        {
            GateGridLarge.Background = vb;
        }

        #region DP - Compressor Attack Time
        public static DependencyProperty Compressor_AttackTime_Property
                                                      = DependencyProperty.Register("Compressor_AttackTime_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// As with the other settings below, the work sits in the CLR setter, so it runs when code
        /// assigns the property; WPF bindings, styles and animations call SetValue directly and
        /// skip the label update. The private copy holds the last value passed through this setter.
        /// </summary>
        public float Compressor_AttackTime_Value
        {
            get { return (float)GetValue(Compressor_AttackTime_Property); }
            set
            {
                SetValue(Compressor_AttackTime_Property, value);
                NotifyUpdate("Compressor_AttackTime_Value");
                compressor_AttackTime_Value = value;
                String te;
                // N1 gives one decimal place in BaseObject.CultureNumberFormat, so 20 shows as
                // 20.0 before the unit; te is already a string, so the 0.## pattern that follows
                // leaves that text as it is.
                te = compressor_AttackTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                Compressor_AttackTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " mS";
            }
        }
        private float compressor_AttackTime_Value = 20;
        #endregion

        #region DP - Compressor Hold Time
        public static DependencyProperty Compressor_HoldTime_Property
                                              = DependencyProperty.Register("Compressor_HoldTime_Value",
                                              typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Only stores the value and raises PropertyChanged; no label or curve is refreshed.
        /// </summary>
        public float Compressor_HoldTime_Value
        {
            get { return (float)GetValue(Compressor_HoldTime_Property); }
            set
            {
                SetValue(Compressor_HoldTime_Property, value);
                NotifyUpdate("Compressor_HoldTime_Value");
                compressor_HoldTime_Value = value;
            }
        }
        private float compressor_HoldTime_Value = 5;
        #endregion

        #region DP - Compressor In/Out
        public static DependencyProperty Compressor_InOut_Property
                                               = DependencyProperty.Register("Compressor_InOut_Value",
                                               typeof(int), typeof(DynamicsControlLarge));

        public int Compressor_InOut_Value
        {
            get { return (int)GetValue(Compressor_InOut_Property); }
            set
            {
                SetValue(Compressor_InOut_Property, value);
                NotifyUpdate("Compressor_InOut_Value");
                compressor_InOut_Value = value;

                // Any positive value counts as in; zero or a negative value dims the button to 20
                // percent opacity and shows a red OFF label.
                if (compressor_InOut_Value > 0)
                {
                    btnCompressor.Opacity = 1;
                    LabelCompressorOnOff.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnCompressor.Opacity = 0.2;
                    LabelCompressorOnOff.Visibility = Visibility.Visible;
                    LabelCompressorOnOff.Content = "OFF";
                    LabelCompressorOnOff.Foreground = Brushes.Red;
                }
            }
        }
        private int compressor_InOut_Value = 0;
        #endregion

        #region DP - Compressor Knee
        public static DependencyProperty Compressor_Knee_Property
                                               = DependencyProperty.Register("Compressor_Knee_Value",
                                               typeof(int), typeof(DynamicsControlLarge));

        public int Compressor_Knee_Value
        {
            get { return (int)GetValue(Compressor_Knee_Property); }
            set
            {
                SetValue(Compressor_Knee_Property, value);
                NotifyUpdate("Compressor_Knee_Value");
                compressor_Knee_Value = value;

                // Green marks the soft knee; the redraw then switches between the computed
                // transfer curve and the curved knee sketch.
                if (compressor_Knee_Value > 0)
                    CompressorKneeButton.Background = Brushes.LawnGreen;
                else
                    CompressorKneeButton.Background = Brushes.Gray;

                DrawCompressorGraph();
            }
        }
        private int compressor_Knee_Value = 0;
        #endregion

        #region DP - Compressor SetMode
        public static DependencyProperty Compressor_Vintage_Property
                                                = DependencyProperty.Register("Compressor_Vintage_Value",
                                                typeof(int), typeof(DynamicsControlLarge));

        /// <summary>
        /// Chooses the compressor character: 0 shows the Vintage text and makes CalcVComp steeper
        /// with a lower side-chain level, 1 or more shows Classic, and a negative value leaves the
        /// label unchanged. The label used is Compressor_HoldTimeLbl, and this setter logs each
        /// change but raises no PropertyChanged.
        /// </summary>
        public int Compressor_Vintage_Value
        {
            get { return (int)GetValue(Compressor_Vintage_Property); }
            set
            {
                SetValue(Compressor_Vintage_Property, value);
                compressor_Vintage_Value = value;

                if (compressor_Vintage_Value == 0)
                    Compressor_HoldTimeLbl.Content = Properties.Resources.Vintage;
                else if (compressor_Vintage_Value >= 1)
                    Compressor_HoldTimeLbl.Content = Properties.Resources.Classic;

                Logger.Write(String.Format("Compressor_Vintage_Property = {0} text = {1}", 
                    compressor_Vintage_Value,Compressor_HoldTimeLbl.Content.ToString()));
                DrawCompressorGraph();
            }
        }
        private int compressor_Vintage_Value = 0;
        #endregion

        #region DP - Compressor Make Up Output
        public static DependencyProperty Compressor_MakeUpGain_Property
                                                     = DependencyProperty.Register("Compressor_MakeUpGain_Value",
                                                     typeof(float), typeof(DynamicsControlLarge));

        public float Compressor_MakeUpGain_Value
        {
            get { return (float)GetValue(Compressor_MakeUpGain_Property); }
            set
            {
                SetValue(Compressor_MakeUpGain_Property, value);
                NotifyUpdate("Compressor_MakeUpGain_Value");
                compressor_MakeUpGain_Value = value;
                String te;
                te = compressor_MakeUpGain_Value.ToString("N1", BaseObject.CultureNumberFormat);
                // The transfer curve does not use this value, since DrawCompressorGraph passes 0
                // as makeup to CalcGraph1.
                MakeUpGainIndicator.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " dB";
            }
        }
        private float compressor_MakeUpGain_Value = 0;
        #endregion

        #region DP - Compressor Ratio Input
        public static DependencyProperty Compressor_Ratio_Property
                                             = DependencyProperty.Register("Compressor_Ratio_Value",
                                             typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Redraws the curve; DrawCompressorGraph skips a ratio of 0 because both of its drawing
        /// paths divide by the ratio.
        /// </summary>
        public float Compressor_Ratio_Value
        {
            get { return (float)GetValue(Compressor_Ratio_Property); }
            set
            {
                SetValue(Compressor_Ratio_Property, value);
                NotifyUpdate("Compressor_Ratio_Value");
                compressor_Ratio_Value = value;

                DrawCompressorGraph();
            }
        }
        private float compressor_Ratio_Value = 1;
        #endregion

        #region DP - Compressor Release Time
        public static DependencyProperty Compressor_ReleaseTime_Property
                                                 = DependencyProperty.Register("Compressor_ReleaseTime_Value",
                                                 typeof(float), typeof(DynamicsControlLarge));

        public float Compressor_ReleaseTime_Value
        {
            get { return (float)GetValue(Compressor_ReleaseTime_Property); }
            set
            {
                SetValue(Compressor_ReleaseTime_Property, value);
                NotifyUpdate("Compressor_ReleaseTime_Value");
                compressor_ReleaseTime_Value = value;
                String te;
                te = compressor_ReleaseTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                // Values below 1000 show in milliseconds; from 1000 up the value is divided by
                // 1000 and shown in seconds with up to two decimals, so 1500 becomes 1.5 S and
                // 1234 becomes 1.23 S.
                if (compressor_ReleaseTime_Value < 1000)
                    Compressor_ReleaseTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " mS";
                else
                    Compressor_ReleaseTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", (float)(compressor_ReleaseTime_Value / 1000)) + " S";
            }
        }
        private float compressor_ReleaseTime_Value = 5;
        #endregion

        #region DP - Compressor RMS/Peak
        public static DependencyProperty Compressor_RMS_Property
                                             = DependencyProperty.Register("Compressor_RMS_Value",
                                             typeof(int), typeof(DynamicsControlLarge));

        /// <summary>
        /// Only stores the value and raises PropertyChanged; nothing on screen changes.
        /// </summary>
        public int Compressor_RMS_Value
        {
            get { return (int)GetValue(Compressor_RMS_Property); }
            set
            {
                SetValue(Compressor_RMS_Property, value);
                NotifyUpdate("Compressor_RMS_Value");
                compressor_RMS_Value = value;
            }
        }
        private int compressor_RMS_Value = 0;
        #endregion

        #region DP - Compressor Threshold Level
        public static DependencyProperty Compressor_ThresholdLevel_Property
                                                     = DependencyProperty.Register("Compressor_ThresholdLevel_Value",
                                                     typeof(float), typeof(DynamicsControlLarge));

        public float Compressor_ThresholdLevel_Value
        {
            get { return (float)GetValue(Compressor_ThresholdLevel_Property); }
            set
            {
                SetValue(Compressor_ThresholdLevel_Property, value);
                NotifyUpdate("Compressor_ThresholdLevel_Value");
                compressor_ThresholdLevel_Value = value;
                // Uses the default ToString with the current culture rather than
                // BaseObject.CultureNumberFormat, so -20 shows as -20 dB.
                ThresholdIndicator.Content = compressor_ThresholdLevel_Value + " dB";

                DrawCompressorGraph();
            }
        }
        private float compressor_ThresholdLevel_Value = 0;
        #endregion

        /// <summary>
        /// Maps a gain-reduction index from Dynamics_Values to a bar height; that index is at most
        /// inputMeterLookup.Length - 1, so this table must be at least that long.
        /// </summary>
        ushort[] gainReductMeterLookup =
        {
0,0x09,0x11,0x1A,0x22,0x29,0x31,0x38,0x3f,0x46,0x4E,0x56,0x5e,0x62,0x65,
0x69,0x6d,0x70,0x74,0x80,0x8C,0x8E,0x91,0x93,0x96,0x98,0x9A,0x9D,0x9F,0xA2,
0xA4,0xA6,0xA9,0xAB,0xAE,0xB0,0xB3,0xB5,0xB8,0xBA,0xBD,0xBF,0xC2,0xC4,0xC7,
0xC9,0xCB,0xCE,0xD0,0xD3,0xD5,0xD7,0xDA,0xDC,0xDF,0xE1,0xE3,0xE5,0xE8,0xEB,
0xED,0xEF,0xF2,0xF4,0xF6,0xF8,0xFB,0xFD,0xFF,0x102,0x104,0x104,0x104,0x104,0x104,0x104,
0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,
0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,
0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,
0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104,0x104
        };

        /// <summary>
        /// Maps a level index to a bar height for both the input and output meters, and also gives
        /// DrawGateGraph the height of its threshold line.
        /// </summary>
        ushort[] inputMeterLookup =
        {
0x000, 0x003, 0x007, 0x00A, 0x00E, 0x012, 0x015, 0x019,
0x01c, 0x020, 0x023, 0x027, 0x02a, 0x02d, 0x030, 0x034,
0x039, 0x03e, 0x042, 0x047, 0x04C, 0x051, 0x056, 0x05c,
0x061, 0x067, 0x06C, 0x072, 0x077, 0x07d, 0x082, 0x087,
0x08d, 0x092, 0x095, 0x099, 0x09c, 0x0a0, 0x0a3, 0x0a7,
0x0aa, 0x0ae, 0x0b2, 0x0b5, 0x0b9, 0x0bd, 0x0c0, 0x0c4,
0x0c8, 0x0cc, 0x0cf, 0x0d3, 0x0d6, 0x0da, 0x0df, 0x0dd,
0x0e1, 0x0e5, 0x0e8, 0x0ec, 0x0ef, 0x0f3, 0x0f3, 0x0f4,
0x0f5, 0x0f6, 0x0f7, 0x0f8, 0x0f9, 0x0fa, 0x0fa, 0x0fb,
0x0fc, 0x0fd, 0x0fe, 0x0ff, 0x100, 0x101, 0x101, 0x102,
0x103, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104,
0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104,
0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104,
0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104,
0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104,
0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104, 0x104
        };

        /// <summary>
        /// Displayed bar heights carried between calls for the peak hold; input and output start at
        /// 0x104 (260), the cap applied in Dynamics_Values.
        /// </summary>
        ushort CurrentInputPeak = 0x104;
        ushort CurrentOutputPeak = 0x104;
        ushort CurrentGainReductionPeak = 0;
        short bodgeValue = 0;
        /// <summary>
        /// Converts one set of raw meter readings into the heights of the input, output and
        /// gain-reduction bars. Readings are treated as non-positive, negated into table indexes,
        /// combined across the two channels, mapped through the lookup tables and smoothed by a
        /// hold before the bars are set. It may be called from any thread, because the final step
        /// checks the dispatcher.
        /// </summary>
        public void Dynamics_Values(sbyte RawLeftComp, sbyte RawRightComp,
                                    sbyte RawLeftGr, sbyte RawRightGr)
        {
            ushort LeftComp;
            ushort GainReduction;
            ushort Combined;
            // Positive readings are forced to 0 so that the negation below always yields an index
            // of 0 or more.
            if (RawLeftGr > 0) RawLeftGr = 0;
            if (RawRightGr > 0) RawRightGr = 0;
            if (RawLeftComp > 0) RawLeftComp = 0;
            if (RawRightComp > 0) RawRightComp = 0;
            // wrap the raw levels into the range of inputMeterLookup
            byte LeftCompIndex = (byte)((0 - RawLeftComp) % inputMeterLookup.Length);
            byte RightCompIndex = (byte)((0 - RawRightComp) % inputMeterLookup.Length);
            byte LeftGrIndex = (byte)((0 - RawLeftGr) % inputMeterLookup.Length);
            byte RightGrIndex = (byte)((0 - RawRightGr) % inputMeterLookup.Length);
            // Keeps the smaller level index of the two channels, the reading nearer 0; -10 on the
            // left and -20 on the right give 10.
            if (LeftCompIndex > RightCompIndex) LeftComp = RightCompIndex;
            else LeftComp = LeftCompIndex;
            // Keeps the larger gain-reduction index, so -3 and -5 give 5; with the level example
            // above, Combined becomes 10 + 5 = 15 before its lookup.
            if (LeftGrIndex > RightGrIndex) GainReduction = LeftGrIndex;
            else GainReduction = RightGrIndex;
            // add input level and gain reduction together
            Combined = (ushort)(LeftComp + GainReduction);
            // clamp to the bottom of inputMeterLookup
            if (Combined >= inputMeterLookup.Length)
                Combined = (ushort)(inputMeterLookup.Length - 1);
            // read translation of real value, check for maximum point on inputMeter
            LeftComp = inputMeterLookup[LeftComp];
            // check for local peak hold index
            if (LeftComp <= CurrentInputPeak)
                CurrentInputPeak = LeftComp;
            else
                if (CurrentInputPeak < 260) CurrentInputPeak += 2;
                else CurrentInputPeak = 260;

            // read translation of real value, check for maximum point on outputMeter
            Combined = inputMeterLookup[Combined];
            // check for local peak hold index
            if (Combined <= CurrentOutputPeak)
                CurrentOutputPeak = Combined;
            else
                if (CurrentOutputPeak < 260) CurrentOutputPeak += 2;
                else CurrentOutputPeak = 260;
            // At this point each of the input and output heights has either dropped straight to a
            // lower new value or climbed by only 2 toward a higher one, so a bar moving from 100
            // toward 150 reads 102 after the next call. The gain-reduction height is taken
            // directly with no hold.
            GainReduction = gainReductMeterLookup[GainReduction];
            CurrentGainReductionPeak = GainReduction;
            // Final clamp of all three heights to 260 before they reach the bars.
            if (CurrentInputPeak > 260) CurrentInputPeak = 260;
            if (CurrentOutputPeak > 260) CurrentOutputPeak = 260;
            if (CurrentGainReductionPeak > 260) CurrentGainReductionPeak = 260;
            // Heights are set directly when already on the control's thread; otherwise they are
            // queued with BeginInvoke, passing the three values as arguments so later calls cannot
            // change what this update shows.
            if (this.Dispatcher.CheckAccess())
            {
                InputMeterValue.Height = CurrentInputPeak;
                OutputMeterValue.Height = CurrentOutputPeak;
                Compressor_GainReduction.Height = CurrentGainReductionPeak;
            }
            else
            {
                var dispatch = Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                     new UpdateUIDelegate(this.UpdateDynUI), this, CurrentInputPeak, CurrentOutputPeak,
                     CurrentGainReductionPeak);
            }
        }

        /// <summary>
        /// Slider value-changed handler that keeps the slider position in bodgeValue; the cast to
        /// short truncates toward zero, so 3.7 becomes 3.
        /// </summary>
        void movedip(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            bodgeValue = (short)((Slider)sender).Value;
        }
        /// <summary>
        /// Signature used to carry the three meter heights from Dynamics_Values onto the dispatcher
        /// thread.
        /// </summary>
        delegate void UpdateUIDelegate(DynamicsControlLarge obj, ushort a, ushort b, ushort c);
        void UpdateDynUI(DynamicsControlLarge obj, ushort IValue, ushort OValue, ushort CompressorReduction)
        {
            obj.InputMeterValue.Height = IValue;
            obj.OutputMeterValue.Height = OValue;
            obj.Compressor_GainReduction.Height = CompressorReduction;
        }
        #region DP Dynamics_SurfaceObjectSV_Value

        /// <summary>
        /// Holds the object that receives this control's click events; the setter caches it in
        /// m_SurfaceObj, which every click handler calls, so it must be assigned through this
        /// wrapper before any click, or the handler throws NullReferenceException. Setting the
        /// dependency property by binding alone does not fill the cache.
        /// </summary>
        public SurfaceObject Dynamics_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(Dynamics_SurfaceObj_Property); }
            set
            {
                SetValue(Dynamics_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }
        }
        #endregion
        private SurfaceObject m_SurfaceObj;

        #region DP - Gate Attack

        // Using a DependencyProperty as the backing store for Gate_AttackTime_Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Gate_AttackTime_Property
                                                      = DependencyProperty.Register("Gate_AttackTime_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Shown with one decimal like the compressor times, then redraws the gate envelope, where
        /// attack sets the end of the first slope.
        /// </summary>
        public float Gate_AttackTime_Value
        {
            get { return (float)GetValue(Gate_AttackTime_Property); }
            set
            {
                SetValue(Gate_AttackTime_Property, value);
                NotifyUpdate("Gate_AttackTime_Value");
                gate_AttackTime_Value = value;
                String te;
                te = gate_AttackTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                Gate_AttackTime.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " mS";
                DrawGateGraph();
            }
        }
        private float gate_AttackTime_Value = 0.1f;
        #endregion

        #region DP - Gate Depth
        public static readonly DependencyProperty Gate_Depth_Property
                                                       = DependencyProperty.Register("Gate_Depth_Value",
                                                       typeof(float), typeof(DynamicsControlLarge));

        public float Gate_Depth_Value
        {
            get { return (float)GetValue(Gate_Depth_Property); }
            set
            {
                SetValue(Gate_Depth_Property, value);
                NotifyUpdate("Gate_Depth_Value");
                gate_Depth_Value = value;
                Gate_DepthLbl.Content = gate_Depth_Value + " dB";
                // Bar height is the absolute depth times 240 / 80, so -40 dB gives 120 and -80 dB
                // gives the full 240.
                Gate_Depth.Height = Math.Abs(gate_Depth_Value) * 240 / 80;
            }
        }
        private float gate_Depth_Value = 0;
        #endregion

        #region DP - Gate Hold
        public static readonly DependencyProperty Gate_HoldTime_Property
                                                      = DependencyProperty.Register("Gate_HoldTime_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Formatted like the compressor release time, switching to seconds from 1000 up, and
        /// redraws the gate envelope, where hold sets the flat segment.
        /// </summary>
        public float Gate_HoldTime_Value
        {
            get { return (float)GetValue(Gate_HoldTime_Property); }
            set
            {
                SetValue(Gate_HoldTime_Property, value);
                NotifyUpdate("Gate_HoldTime_Value");
                gate_HoldTime_Value = value;
                String te;
                te = gate_HoldTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                if (gate_HoldTime_Value < 1000)
                {
                    Gate_HoldTime.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " mS";
                }
                else
                    Gate_HoldTime.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", (float)(gate_HoldTime_Value / 1000)) + " S";

                DrawGateGraph();
            }
        }
        private float gate_HoldTime_Value = 1f;
        #endregion

        #region DP - Gate In/Out
        public static readonly DependencyProperty Gate_InOut_Property
                                                       = DependencyProperty.Register("Gate_InOut_Value",
                                                       typeof(int), typeof(DynamicsControlLarge));

        public int Gate_InOut_Value
        {
            get { return (int)GetValue(Gate_InOut_Property); }
            set
            {
                SetValue(Gate_InOut_Property, value);
                NotifyUpdate("Gate_InOut_Value");
                gate_InOut_Value = value;

                // GateRMSButton opacity is shared with the side-chain switch: this setter only
                // raises it to 1, while SideChain_InOut_Value both raises and dims it.
                if (gate_InOut_Value > 0)
                {
                    btnGate.Opacity = 1;
                    LabelGateOnOff.Visibility = Visibility.Hidden;
                    GateRMSButton.Opacity = 1;
                }
                else
                {
                    btnGate.Opacity = 0.2;
                    LabelGateOnOff.Content = "OFF";
                    LabelGateOnOff.Foreground = Brushes.Red;
                    LabelGateOnOff.Visibility = Visibility.Visible;
                }
            }
        }
        private int gate_InOut_Value = 0;
        #endregion

        #region DP - Gate Release
        public static readonly DependencyProperty Gate_ReleaseTime_Property
                                                      = DependencyProperty.Register("Gate_ReleaseTime_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        public float Gate_ReleaseTime_Value
        {
            get { return (float)GetValue(Gate_ReleaseTime_Property); }
            set
            {
                SetValue(Gate_ReleaseTime_Property, value);
                NotifyUpdate("Gate_ReleaseTime_Value");
                gate_ReleaseTime_Value = value;
                String te;
                te = gate_ReleaseTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                if (gate_ReleaseTime_Value < 1000)
                {
                    Gate_ReleaseTime.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", te) + " mS";
                }
                else
                    Gate_ReleaseTime.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", (float)(gate_ReleaseTime_Value / 1000)) + " S";

                DrawGateGraph();
            }
        }
        private float gate_ReleaseTime_Value = 1;
        #endregion

        #region DP - Gate RMS
        public static readonly DependencyProperty Gate_RMS_Property
                                               = DependencyProperty.Register("Gate_RMS_Value",
                                               typeof(int), typeof(DynamicsControlLarge));

        public int Gate_RMS_Value
        {
            get { return (int)GetValue(Gate_RMS_Property); }
            set
            {
                SetValue(Gate_RMS_Property, value);
                NotifyUpdate("Gate_RMS_Value");
                gate_RMS_Value = value;

                // Green marks RMS detection, grey any value of 0 or below.
                if (gate_RMS_Value > 0)
                    GateRMSButton.Background = Brushes.LawnGreen;
                else
                    GateRMSButton.Background = Brushes.Gray;
            }
        }
        private int gate_RMS_Value = 0;
        #endregion

        #region DP - Gate Threshold
        public static readonly DependencyProperty Gate_Threshold_Property
                                                      = DependencyProperty.Register("Gate_Threshold_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        public float Gate_Threshold_Value
        {
            get { return (float)GetValue(Gate_Threshold_Property); }
            set
            {
                SetValue(Gate_Threshold_Property, value);
                NotifyUpdate("Gate_Threshold_Value");
                gate_Threshold_Value = value;
                // Redraws the gate envelope, whose flat segment sits at a height looked up from
                // this threshold.
                Gate_Threshold.Content = gate_Threshold_Value + " dB";
                DrawGateGraph();
            }
        }
        private float gate_Threshold_Value = 0;
        #endregion

        #region DP - SideChain Gain Cut or Boost
        public static readonly DependencyProperty SideChain_CutBoost_Property
                                                      = DependencyProperty.Register("SideChain_CutBoost_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Writes the gain into all three filters, recomputes the response into array1 and redraws
        /// it. The shape argument is 4 when the high-shelf flag is set and 1 otherwise, and the
        /// boolean is true only in shelf mode. This path does not zero the unselected filters,
        /// unlike the two shelf setters.
        /// </summary>
        public float SideChain_CutBoost_Value
        {
            get { return (float)GetValue(SideChain_CutBoost_Property); }
            set
            {
                SetValue(SideChain_CutBoost_Property, value);
                NotifyUpdate("SideChain_CutBoost_Value");
                sideChain_CutBoost_Value = value;
                eqd.eqdataLowBand.bell.gain = sideChain_CutBoost_Value;
                eqd.eqdataLowBand.hs.gain = sideChain_CutBoost_Value;
                eqd.eqdataLowBand.ls.gain = sideChain_CutBoost_Value;

                bool val;
                if (SideChain_Shelf_Value > 0)
                    val = true;
                else
                    val = false;

                if (SideChain_HIGH_Shelf_Value > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, val, array1);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, val, array1);
                // The 0.0 pattern always keeps one decimal, so 3 shows as 3.0 dB.
                SideChain_Boost.Content = string.Format(BaseObject.CultureNumberFormat, "{0:0.0}", sideChain_CutBoost_Value) + " dB";

                DrawPointArray(array1);
                
            }
        }
        private float sideChain_CutBoost_Value = 0;
        #endregion

        #region DP - SidChain Freq
        public static readonly DependencyProperty SideChain_FreqSV_Property
                                                     = DependencyProperty.Register("SideChain_FreqSV_Value",
                                                     typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Writes the frequency into all three filters and recomputes the response with the same
        /// shape and shelf choice as the gain setter.
        /// </summary>
        public float SideChain_FreqSV_Value
        {
            get { return (float)GetValue(SideChain_FreqSV_Property); }
            set
            {
                SetValue(SideChain_FreqSV_Property, value);
                NotifyUpdate("SideChain_FreqSV_Value");
                sideChain_FreqSV_Value = value;
                eqd.eqdataLowBand.bell.freq = sideChain_FreqSV_Value;
                eqd.eqdataLowBand.hs.freq = sideChain_FreqSV_Value;
                eqd.eqdataLowBand.ls.freq = sideChain_FreqSV_Value;
                bool val;
                if (SideChain_Shelf_Value > 0)
                    val = true;
                else
                    val = false;

                if (SideChain_HIGH_Shelf_Value > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, val, array1);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, val, array1);
                // Below 1000 Hz the value shows in Hz with one decimal at font size 18; from 1000
                // up it shows in kHz with two decimals at size 17, so 2500 becomes 2.50 kHz.
                if (sideChain_FreqSV_Value < 1000)
                {
                    SideChain_FreqSV.Content = string.Format(BaseObject.CultureNumberFormat, "{0:0.0}", sideChain_FreqSV_Value) + " Hz";
                    SideChain_FreqSV.FontSize = 18;
                }
                else
                {
                    SideChain_FreqSV.FontSize = 17;
                    SideChain_FreqSV.Content = string.Format(BaseObject.CultureNumberFormat, "{0:0.00}", sideChain_FreqSV_Value / 1000) + " kHz";
                }

                DrawPointArray(array1);
            }
        }
        private float sideChain_FreqSV_Value = 20;
        #endregion

        #region DP - Side Chain HIGH Shelf
        public static readonly DependencyProperty SideChain_HIGH_Shelf_Property
                                                       = DependencyProperty.Register("SideChain_HIGH_Shelf_Value",
                                                       typeof(int), typeof(DynamicsControlLarge));

        /// <summary>
        /// Selects the high or low shelf; the button stays yellow either way and only its text
        /// changes. Gains and curve are recomputed only in shelf mode, where the selected shelf
        /// gets the cut/boost gain and the other two filters get 0 so a single shape appears. In
        /// bell mode the choice only affects later recomputations through the other setters' shape
        /// argument.
        /// </summary>
        public int SideChain_HIGH_Shelf_Value
        {
            get { return (int)GetValue(SideChain_HIGH_Shelf_Property); }
            set
            {
                SetValue(SideChain_HIGH_Shelf_Property, value);
                NotifyUpdate("SideChain_HIGHShelf_Value");
                sideChain_HIGH_Shelf_Value = value;
                if (sideChain_HIGH_Shelf_Value > 0)
                {
                    HighShelfButton.Background = Brushes.Yellow;
                    HighShelfButton.Content = "High Shelf";
                }
                else
                {
                    HighShelfButton.Background = Brushes.Yellow;
                    HighShelfButton.Content = "Low Shelf";
                }

                if (SideChain_Shelf_Value > 0)
                {
                    BellShelfButton.Content = "Shelf";
                    if (SideChain_HIGH_Shelf_Value > 0)
                    {
                        eqd.eqdataLowBand.bell.gain = 0;
                        eqd.eqdataLowBand.ls.gain = 0;
                        eqd.eqdataLowBand.hs.gain = SideChain_CutBoost_Value;
                    }
                    else
                    {
                        eqd.eqdataLowBand.bell.gain = 0;
                        eqd.eqdataLowBand.hs.gain = 0;
                        eqd.eqdataLowBand.ls.gain = SideChain_CutBoost_Value;
                    }

                    // This call passes 20 as the third argument where the other setters pass 10.
                    if (sideChain_HIGH_Shelf_Value > 0)
                        eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20, 20000, NUMBEROFPOINTS, 0, 4, true, array1);
                    else
                        eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 20, 20000, NUMBEROFPOINTS, 0, 1, true, array1);
                    DrawPointArray(array1);
                }
            }
        }
        private int sideChain_HIGH_Shelf_Value = 0;
        #endregion

        #region DP - SideChain Inser In
        public static readonly DependencyProperty SideChain_InOut_Property
                                                       = DependencyProperty.Register("SideChain_InOut_Value",
                                                       typeof(int), typeof(DynamicsControlLarge));

        /// <summary>
        /// Any positive value counts as in: the switch is shown fully and the filter buttons are
        /// enabled visually; otherwise they are dimmed and a red OFF label appears.
        /// </summary>
        public int SideChain_InOut_Value
        {
            get { return (int)GetValue(SideChain_InOut_Property); }
            set
            {
                SetValue(SideChain_InOut_Property, value);
                NotifyUpdate("SideChain_InOut_Value");
                sideChain_InOut_Value = value;
                if (sideChain_InOut_Value > 0)
                {
                    btnSideChain.Opacity = 1;

                    // The bell/shelf button is shown fully only when the chain is in and shelf
                    // mode is on.
                    if (sideChain_Shelf_Value > 0)
                        BellShelfButton.Opacity = 1;
                    else
                        BellShelfButton.Opacity = 0.2;

                    HighShelfButton.Opacity = 1;
                    GateRMSButton.Opacity = 1;
                    LabelSideChainOnOff.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnSideChain.Opacity = 0.2;
                    BellShelfButton.Opacity = 0.2;
                    HighShelfButton.Opacity = 0.2;
                    GateRMSButton.Opacity = 0.2;
                    LabelSideChainOnOff.Content = "OFF";
                    LabelSideChainOnOff.Foreground = Brushes.Red;
                    LabelSideChainOnOff.Visibility = Visibility.Visible;
                }
            }
        }
        private int sideChain_InOut_Value = 0;
        #endregion

        #region DP - SideChain Q
        public static readonly DependencyProperty SideChain_Q_Property
                                                      = DependencyProperty.Register("SideChain_Q_Value",
                                                      typeof(float), typeof(DynamicsControlLarge));

        /// <summary>
        /// Writes Q into all three filters and recomputes the response; a Q set while shelf mode is
        /// on replaces the 0.4 that SideChain_Shelf_Value forced.
        /// </summary>
        public float SideChain_Q_Value
        {
            get { return (float)GetValue(SideChain_Q_Property); }
            set
            {
                SetValue(SideChain_Q_Property, value);
                NotifyUpdate("SideChain_Q_Value");
                sideChain_Q_Value = value;
                eqd.eqdataLowBand.bell.q = sideChain_Q_Value;
                eqd.eqdataLowBand.hs.q = sideChain_Q_Value;
                eqd.eqdataLowBand.ls.q = sideChain_Q_Value;
                bool val;
                if (SideChain_Shelf_Value > 0)
                    val = true;
                else
                    val = false;

                if (SideChain_HIGH_Shelf_Value > 0)
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, val, array1);
                else
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, val, array1);

                DrawPointArray(array1);
            }
        }

        /// <summary>
        /// Shared buffer for the computed response, one value per point; filled by CalcEQGraphicInd
        /// in the side-chain setters and read by DrawPointArray.
        /// </summary>
        private float[] array1;

        private float sideChain_Q_Value = 1;
        #endregion

        #region DP - SideChain Shelf
        public static readonly DependencyProperty SideChain_Shelf_Property
                                                      = DependencyProperty.Register("SideChain_Shelf_Value",
                                                      typeof(int), typeof(DynamicsControlLarge));

        /// <summary>
        /// Switches the side chain between bell and shelf mode; both branches label the button
        /// Shelf, show or collapse the high/low choice, rebuild the filter band and redraw the
        /// response.
        /// </summary>
        public int SideChain_Shelf_Value
        {
            get { return (int)GetValue(SideChain_Shelf_Property); }
            set
            {
                SetValue(SideChain_Shelf_Property, value);
                NotifyUpdate("SideChain_Shelf_Value");
                sideChain_Shelf_Value = value;
                if (SideChain_Shelf_Value > 0)
                {
                    BellShelfButton.Content = "Shelf";
                    HighShelfButton.Visibility = Visibility.Visible;
                    if (SideChain_HIGH_Shelf_Value > 0)
                    {
                        HighShelfButton.Background = Brushes.Yellow;
                    }
                    else
                    {
                        HighShelfButton.Background = Brushes.Yellow;
                    }

                    // Entering shelf mode forces Q to 0.4 in all three filters, overriding the Q
                    // property until Q is set again or shelf mode is left.
                    float fQ = 0.4f;

                    eqd.eqdataLowBand.hs.q = fQ;
                    eqd.eqdataLowBand.ls.q = fQ;
                    eqd.eqdataLowBand.bell.q = fQ;
                    // Only the unselected filters are zeroed here; the selected shelf keeps
                    // whatever gain it last received.
                    if (SideChain_HIGH_Shelf_Value > 0)
                    {
                        eqd.eqdataLowBand.bell.gain = 0;
                        eqd.eqdataLowBand.ls.gain = 0;
                    }
                    else
                    {
                        eqd.eqdataLowBand.bell.gain = 0;
                        eqd.eqdataLowBand.hs.gain = 0;
                    }
                    if (SideChain_InOut_Value > 0)
                    {
                        BellShelfButton.Opacity = 1;
                    }
                    else
                    {
                        BellShelfButton.Opacity = 0.2;
                    }

                    if (SideChain_HIGH_Shelf_Value > 0)
                        eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, true, array1);
                    else
                        eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, true, array1);
                    DrawPointArray(array1);
                }
                else
                {
                    // Leaving shelf mode rebuilds all three filters from the current gain,
                    // frequency and Q properties, undoing the 0.4 Q and the zeroed gains, and
                    // redraws with shape 1 and the shelf flag false.
                    BellShelfButton.Content = "Shelf";
                    BellShelfButton.Opacity = 0.2;
                    HighShelfButton.Visibility = Visibility.Collapsed;
                    eqd.eqdataLowBand.bell.gain = SideChain_CutBoost_Value;
                    eqd.eqdataLowBand.bell.freq = SideChain_FreqSV_Value;
                    eqd.eqdataLowBand.ls.gain = SideChain_CutBoost_Value;
                    eqd.eqdataLowBand.ls.freq = SideChain_FreqSV_Value;
                    eqd.eqdataLowBand.hs.gain = SideChain_CutBoost_Value;
                    eqd.eqdataLowBand.hs.freq = SideChain_FreqSV_Value;
                    eqd.eqdataLowBand.hs.q = SideChain_Q_Value;
                    eqd.eqdataLowBand.ls.q = SideChain_Q_Value;
                    eqd.eqdataLowBand.bell.q = SideChain_Q_Value;
                    eqd.CalcEQGraphicInd(eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, false, array1);
                    DrawPointArray(array1);
                    BellShelfButton.Opacity = 0.2;
                }
            }
        }


        private int sideChain_Shelf_Value = 0;
        #endregion



        #region Compressor Properties
        /// <summary>
        /// Returns the gain change in dB that the compressor applies at input level indb, given the
        /// reciprocal threshold vr_1, the linear side-chain level vex, the slope factor k and the
        /// mode vint.
        /// </summary>
        private double CalcVComp(double indb, double vr_1, double vex, double k, int vint)
        {
            double outgr;

            // p1 is the linear amplitude of indb; 0.05 is 1/20, so -20 dB gives 0.1.
            double p1 = Math.Pow(10, indb*0.05f);
            // 1 - vex / (p1 + vex) equals p1 / (p1 + vex), a weight near 0 for levels well below
            // vex and near 1 well above it; squaring it, twice in mode 0, makes the change between
            // those ends steeper.
            double p4 = 1-(vex / (p1 + vex));
            p4 = p4 * p4;
            if (vint == 0)
                p4 = p4 * p4;                       // more steep curve for Legacy mode
            // With vr_1 = 1 / threshold, the log term is the natural log of level over threshold,
            // 0 at threshold and positive above it; times k = 1 / ratio - 1 it gives the log gain,
            // and 20 * log10(exp(p2)) turns it back into dB. Example: 20 dB over threshold at
            // ratio 2 with the weight near 1 gives -10 dB, and a level exactly at threshold gives
            // 0 dB.
            double p2 = Math.Log(p1*vr_1) * k * p4;
            double p3 = Math.Exp(p2);
            outgr = 20 * Math.Log10(p3);
            return outgr;
        }

        /// <summary>
        /// Plots the static transfer curve of gate, compressor and limiter into polyline3, w points
        /// wide, plus horizontal and vertical guide lines through the threshold. frange1 + frange2
        /// is the span in dB; DrawCompressorGraph passes -80 and -20, so with w = 300 the scale X
        /// is -3 pixels per dB and XStep is -1/3 dB per pixel. lblData1.Text must be set before the
        /// call, because it is copied to lblData1_1 here.
        /// </summary>
        void CalcGraph1(float frange1, double frange2, int w, int h, int CompIn, double CompThres, double CompRatio, double CompMakeUp, int CompVintMode, int GateIn, double GateThres, double GateDepth, int LimIn, double LimThres)
        {
            double X, XStep;
            int i;

            double c = GateDepth;
            double d = LimThres;

            polyline3.Points.Clear();
            polylineH.Points.Clear();
            polylineV.Points.Clear();
            // Thresholds above 0 dB are pulled down to 0.
            if (CompThres > 0) CompThres = 0;
            // CompIn 1 flattens the compressor to ratio 1 with no makeup, which makes CalcVComp
            // return 0 dB everywhere, so only the gate and limiter steps can shape the curve.
            if (CompIn == 1)
            {
                CompRatio = 1;
                CompMakeUp = 0;
            }

            // sidechain eq cut value (vex) depends on Comp Threshold and Mode
            double V_ExLevel = CompThres - 6;
            if (CompVintMode == 0)
                V_ExLevel = CompThres - 40;

            // V_Thresh_1 is the reciprocal of the linear threshold and V_Ex the linear side-chain
            // level; both use about 0.05, that is 1/20, to turn dB into amplitude.
            double V_Thresh_1 = 1 / System.Math.Pow(10, CompThres * 0.05000000074505806);
            double V_Ex = System.Math.Pow(10, V_ExLevel * 0.05000000074505806);

            // A V_K of 0 makes CalcVComp return 0 dB at every level; a ratio of 4 gives -0.75 and
            // a ratio of 2 gives -0.5.
            double V_K = 0;
            if (CompRatio < 50) //ratios from 50 upwards leave the VCA inactive
                V_K = 1 / CompRatio - 1;

            X = (double)(w) / (frange1 + frange2);
            XStep = (double) (1/X);

            // Guide positions in pixels: alignY is threshold plus makeup scaled by X, alignX is h
            // minus the scaled threshold. With X = -3, h = 300, threshold -40 dB and no makeup,
            // alignY is 120 and alignX is 180.
            int alignY = (int)((CompThres + CompMakeUp) * X);
            int alignX = h - (int)(CompThres * X);

            HV.X = 0;
            HV.Y = (int)alignY;
            // The threshold labels sit 14 pixels above the horizontal line and 22 pixels left of
            // the vertical one.
            Canvas.SetTop(lblData1, HV.Y + -14);
            polylineH.Points.Add(HV);
            HV.X = w;
            HV.Y = (int)alignY;
            polylineH.Points.Add(HV);
            HV.X = alignX;
            HV.Y = 0;
            polylineV.Points.Add(HV);
            HV.X = alignX;
            HV.Y = h;
            Canvas.SetLeft(lblData1_1, alignX-22);
            polylineV.Points.Add(HV);

            lblData1_1.Text=lblData1.Text;

            // Walks the input level from 0 dB at i = 0 down through the range, drawing each result
            // at x = w - i, so 0 dB input lands on the right edge; with XStep = -1/3, i = 150 is
            // -50 dB plotted at x = 150. w must be at least 1, since the label placement after the
            // loop reads the first curve point.
            for (i = 0; i < w; i++)
            {
                 double level = i*XStep;
                 // The gate step lowers levels below GateThres by GateDepth only when GateIn is 0,
                 // and the limiter clamp applies only when LimIn is 0; DrawCompressorGraph passes
                 // 1 for both, so its curve shows the compressor alone.
                 if ((GateIn == 0) && (level < GateThres)) level = (level - c);   // Gate
                 level = level + CalcVComp(level, V_Thresh_1, V_Ex, V_K, CompVintMode) + CompMakeUp;// input + gain reduction + makeup
                 if ((LimIn == 0) && (level > d)) level = d;
                 // Output dB times X gives the pixel row, moved down by one before being cut to an
                 // int.
                 double Y = level * X;
                 Y++;
                 int Yi = (int) Y;
                 aa.X = w-i;
                 aa.Y = Yi;
                 polyline3.Points.Add(aa);
            }
            // so the Gain and compressor values can be read above the graph
            if (polyline3.Points.First().Y - 14 < 0)
                Canvas.SetTop(lblData2, 2);
            else
                Canvas.SetTop(lblData2, polyline3.Points.First().Y - 14);
        }



        #region DP - Compressor Setup
        /// <summary>
        /// Draws the compressor curve in one of two ways chosen by Compressor_Knee_Value: a
        /// computed transfer curve through CalcGraph1 when the knee is off, or a fixed-geometry
        /// sketch of two lines joined by an arc when it is on. It returns without drawing when the
        /// ratio is 0, because both paths divide by it. Both paths start by clearing polyline3 and
        /// polyline5.
        /// </summary>
        public void DrawCompressorGraph()
        {
            if (Compressor_Ratio_Value == 0)
                return;

            polyline3.Points.Clear();
            polyline5.Points.Clear();
            polyline3.Visibility = Visibility.Visible;
            polyline5.Visibility = Visibility.Visible;

            Point A = new Point();
            Point B = new Point();

            if (Compressor_Knee_Value <= 0)
            {
                circleG.Visibility = Visibility.Hidden;
                lblData1.Visibility = Visibility.Visible;
                lblData1_1.Visibility = Visibility.Visible;
                // lblData1 must be filled before CalcGraph1 runs, since that method copies its
                // text to lblData1_1.
                lblData1.Text = string.Format(BaseObject.CultureNumberFormat, "{0:0}", Compressor_ThresholdLevel_Value) + " dB";
                lblData2.Text = string.Format(BaseObject.CultureNumberFormat, "{0:0.0}", Compressor_Ratio_Value);
                // The curve is computed with the threshold 20 dB below the shown value, so a
                // setting of 0 dB is plotted at -20 dB; the button width serves as both width and
                // height to keep the plot square, gate and limiter are switched off by passing 1,
                // and makeup is 0.
                float threshold = Compressor_ThresholdLevel_Value - 20;
                CalcGraph1(-80, -20, (int)btnCompressor.Width, (int)btnCompressor.Width, 0, threshold, Compressor_Ratio_Value, 0, Compressor_Vintage_Value, 1, -40, 10, 1, -6);
            }
            else
            {
                // Soft-knee sketch on a fixed 300-pixel box: polyline3 is the 1:1 segment from (0,
                // 300) to just before the knee, polyline5 runs from the right edge to just past
                // the knee, and the arc in PathFig and Curve bridges the two.
                Path1.Visibility = Visibility.Visible;
                A.X = 0;
                A.Y = 300;
                polyline3.Points.Add(A);
                shoulder = 20;

                // Knee position in pixels is (80 + threshold) * 240 / 90, so a threshold of -20 dB
                // gives 160 and puts the knee point B at (160, 140).
                float kneePosition = (70 + Compressor_ThresholdLevel_Value + 10) * 240 / 90;
                B.X = kneePosition;
                B.Y = 300 - kneePosition;

                // Right of the knee the line drops by B.Y / ratio; at ratio 2 with B.Y = 140 the
                // right end is (300, 70).
                double drop = B.Y / Compressor_Ratio_Value;
                A.X = 300;
                A.Y = B.Y - drop;
                polyline5.Points.Add(A);

                // The lower segment stops shoulder pixels before the knee, (140, 160) in the
                // example, and the arc starts there.
                A.X = kneePosition - shoulder;
                A.Y = 300 - kneePosition + shoulder;
                polyline3.Points.Add(A);
                PathFig.StartPoint = A;

                //This is to find the X and Y offset depending on angle
                double angle = 45 / Compressor_Ratio_Value * 3.14159 / 180;
                // The arc ends shoulder pixels from the knee along a direction of 45 / ratio
                // degrees; at ratio 2 that is 22.5 degrees, giving offsets of about 18.5 and 7.7,
                // so B moves to about (178.5, 132.3).
                double x_offset = (shoulder) * Math.Cos(angle);
                double y_offset = (shoulder) * Math.Sin(angle);

                // If the shifted end passes the right edge it is pinned to 300 and flagged so the
                // arc uses the wide radius; a negative Y is pinned to 0 without the flag.
                bool flag = false;
                B.X = B.X + x_offset;
                if (B.X > 300)
                {
                    B.X = 300;
                    flag = true;
                }
                B.Y = B.Y - y_offset;
                if (B.Y < 0)
                {
                    B.Y = 0;
                }

                polyline5.Points.Add(B);
                Curve.Point = B;
                // An arc size of 900 gives a flat curve and 100 a tighter one; the wide radius is
                // used when the end was pinned or the ratio is 2.6 or less.
                if (flag == true)
                {
                    Curve.Size = new Size(900, 900);
                }
                else
                {
                    if (Compressor_Ratio_Value <= 2.6)
                    {
                        Curve.Size = new Size(900, 900);

                    }
                    else
                        Curve.Size = new Size(100, 100);
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Rebuilds the side-chain response polyline from array1, one point per entry, around a
        /// baseline at y = 100. In shelf mode each unit of array1 moves a point 100 / 18 (about
        /// 5.56) pixels, otherwise 100 / 24 / 1.5 (about 2.78) pixels, so the bell view fits a
        /// wider range. The points are read from the array1 field, not from arr; every caller in
        /// this class passes array1.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {
            float tTime=100;
            polyline.Points.Clear();
            float gainMinimum;
            if (SideChain_Shelf_Value > 0)
            {
                gainMinimum = tTime / 18;
            }
            else
            {

                gainMinimum = tTime / 24;
                gainMinimum = (float) (gainMinimum / 1.5);
            }
            // This local aa hides the field of the same name used by CalcGraph1, so drawing here
            // leaves that field as it was.
            Point aa;
            aa=new Point();
            for (int ii = 0; ii < NUMBEROFPOINTS; ii++)
            {
                // aa.X starts at 0 and only grows, so this check holds on every pass.
                if (aa.X >= 0)
                {
                    // X runs from 5 to 303.5 across the 200 points.
                    aa.X = ii * 1.5 + 5;    // Xaxis Count to 300. positive to 5dB low and high shelf or  20dB bell low and high


                    // The scaled value is cut to an int before it is subtracted from 100; in bell
                    // mode 6 gives 6 * 2.78 = 16.67, cut to 16, so Y is 84, and positive values
                    // rise above the baseline.
                    double Y = (double)(tTime + (-1) * (int)(array1[ii] * gainMinimum));

                    aa.Y = Y;

                    polyline.Points.Add(aa);
                }
            }
        }

        /// <summary>
        /// Sends a two-byte payload whose first byte is 1 with the compressor in/out id; the
        /// button's look changes only when the owner sets Compressor_InOut_Value back.
        /// </summary>
        private void OnClickCompressorGraphButton(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_Compressor_InOut);
        }

        #region DP - Compressor Knee
        /// <summary>
        /// Sends the knee id the same way and marks the event handled so it does not bubble to
        /// parent handlers; the green knee state appears only after Compressor_Knee_Value is set.
        /// </summary>
        private void OnClickCompressorKnee(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_Compressor_Knee);
            return;
        }
        #endregion


        #region DP - Gate Attack and Hold functions
        /// <summary>
        /// Draws the gate envelope as attack, hold and release segments on a 260-pixel-high area,
        /// placing the segment ends on logarithmic time scales and the flat part at the threshold
        /// height. polylineLV and polylineRV mark the attack end and the hold end with vertical
        /// lines, and the ends are kept in Apoint, Bpoint and Cpoint.
        /// </summary>
        private void DrawGateGraph()
        {
            polylineLV.Points.Clear();
            polylineRV.Points.Clear();
            polylineAttack.Points.Clear();

            double test1 = Gate_AttackTime_Value;
            double test2 = Gate_HoldTime_Value;
            double test3 = Gate_ReleaseTime_Value;

            double thresh;
            // Threshold to table index: T + 70, then 90 minus that, so -40 dB gives 30 and then
            // 60, and the line height is inputMeterLookup[60]. Thresholds from -70 to 20 dB keep
            // the index between 90 and 0.
            ushort th = (ushort)(Gate_Threshold_Value + 70);
            th = (ushort)(90 - th);
            thresh = inputMeterLookup[(short)th];

            Point start,center;
            center = new Point(0, 0);
            start = new Point(0, 260);
            polylineAttack.Points.Add(start);

            // Attack x is (log10(attack * 10) + 0.32) * 60 / (log10(400) + 0.1); 0.1 ms gives 0.32
            // * 60 / 2.70, about 7.1, and 40 ms about 64.9. A logarithm below 0, including the
            // minus infinity from an attack of 0, is replaced by 0.3.
            double temp = Math.Log10(400) + 0.1;
            double temp2 = Math.Log10(Gate_AttackTime_Value * 10);
            if (temp2 < 0)
                temp2 = 0.3;
            else
                temp2 += 0.32;

            Apoint.X = temp2 * 60 / temp;
            Apoint.Y = thresh;
            polylineAttack.Points.Add(Apoint);
            polylineLV.Points.Add(new Point(Apoint.X, 0));
            polylineLV.Points.Add(new Point(Apoint.X, 260));

            polylineHold.Points.Clear();
            // Hold adds (log10(hold) + 0.32) * 140 / log10(4400) to the attack end, so 1 ms adds
            // about 12.3 pixels and 1000 ms about 127.6; values under 1 ms use 0.3 in place of the
            // logarithm.
            temp = Math.Log10(4400);
            polylineHold.Points.Add(Apoint);
            temp2 = Math.Log10(Gate_HoldTime_Value);
            if (temp2 < 0)
                temp2 = 0.3;
            else
                temp2 += 0.32;
            
            Bpoint.X = Apoint.X + temp2 * 140 / temp;
            Bpoint.Y = thresh;

            polylineHold.Points.Add(Bpoint);
            polylineRV.Points.Add(new Point(Bpoint.X, 0));
            polylineRV.Points.Add(new Point(Bpoint.X, 260));

            polylineRelease.Points.Clear();
            // Release uses the same scale, starting from the hold end and finishing at the bottom
            // height of 260.
            temp = Math.Log10(4400);
            polylineRelease.Points.Add(Bpoint);
            temp2 = Math.Log10(Gate_ReleaseTime_Value);
            if (temp2 < 0)
                temp2 = 0.3;
            else
                temp2 += 0.32;
            Cpoint.X = Bpoint.X + temp2 * 140 / temp;
            Cpoint.Y = 260;

            polylineRelease.Points.Add(Cpoint);
        }
        #endregion

        /// <summary>
        /// Draws the same envelope on linear scales: threshold height is the absolute threshold
        /// times 260 / 70, the attack end is 100 * attack / 400, and the hold end is 100 + 200 *
        /// hold / 5000, shifted left by 100 minus the attack end when attack is under 400. The
        /// release end moves release / 5000 of the way from the hold end to 400. Example: attack
        /// 200 and hold 2500 put the ends at 50 and 150.
        /// </summary>
        private void DrawGateGraphOriginal()
        {
            polylineLV.Points.Clear();
            polylineRV.Points.Clear();
            polylineAttack.Points.Clear();

            double test1 = Gate_AttackTime_Value;
            double test2 = Gate_HoldTime_Value;
            double test3 = Gate_ReleaseTime_Value;

            double thresh = Math.Abs(Gate_Threshold_Value) * 260 / 70;

            Point pointHolder;
            Point pp;

            pointHolder = new Point(0, 0);
            pp = new Point(0, 260);
            polylineAttack.Points.Add(pp);
            Apoint.X = (double)(100 * test1 / 400);
            Apoint.Y = thresh;
            polylineAttack.Points.Add(Apoint);
            polylineLV.Points.Add(new Point(Apoint.X, 0));
            polylineLV.Points.Add(new Point(Apoint.X, 260));

            polylineHold.Points.Clear();
            Apoint.X = (double)(100 * test1 / 400);
            polylineHold.Points.Add(Apoint);
            Bpoint.X = 100 + (double)(200 * test2 / 5000);
            if (test1 < 400)
                Bpoint.X = Bpoint.X - (100 - (double)(100 * test1 / 400));
            Bpoint.Y = thresh;

            polylineHold.Points.Add(Bpoint);
            polylineRV.Points.Add(new Point(Bpoint.X, 0));
            polylineRV.Points.Add(new Point(Bpoint.X, 260));

            polylineRelease.Points.Clear();
            pointHolder = Bpoint;
            polylineRelease.Points.Add(Bpoint);
            Cpoint.X = pointHolder.X + (400 - pointHolder.X) * test3 / 5000;
            Cpoint.Y = 260;

            polylineRelease.Points.Add(Cpoint);

        }

        #region Side Chain In/Out
        /// <summary>
        /// Sends the side-chain in/out id; the switch and its buttons change only when
        /// SideChain_InOut_Value is set back.
        /// </summary>
        private void OnClickSideChain(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_SideChain_InOut);
            return;
        }

        #region DP - Side Chain Shelving On/Off
        /// <summary>
        /// Sends the shelf id; the bell or shelf curve and labels change when the owner sets
        /// SideChain_Shelf_Value.
        /// </summary>
        private void OnClickBell(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_SideChain_Shelf);
            return;
        }
        #endregion

        #region DP - Side Chain High Shelving On/Off
        /// <summary>
        /// Sends the high-shelf id; the High Shelf or Low Shelf text changes when
        /// SideChain_HIGH_Shelf_Value is set.
        /// </summary>
        private void OnClickHighShelfButton(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_SideChain_HIGH_Shelf);
            return;
        }
        #endregion
        #endregion

        #region DP - Compressor In/Out
        /// <summary>
        /// Sends the same compressor in/out id as the graph button, so both controls act as one
        /// switch.
        /// </summary>
        private void OnCanvasCompressorMouseUp(object sender, MouseButtonEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_Compressor_InOut);
        }
        #endregion

        #region DP - Side Chain In/Out
        /// <summary>
        /// Sends the same side-chain in/out id as OnClickSideChain.
        /// </summary>
        private void OnCanvasSideChainMouseUp(object sender, MouseButtonEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_SideChain_InOut);
        }
        #endregion

        #region DP - Gate In/Out
        /// <summary>
        /// Sends the gate in/out id; the gate look changes when Gate_InOut_Value is set back.
        /// </summary>
        private void OnClickGateONOFF(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_Gate_InOut);
        }
        #endregion

        #region DP - Gate RMS/Peak In/Out
        /// <summary>
        /// Sends the gate RMS id; the button colour changes when Gate_RMS_Value is set back.
        /// </summary>
        private void OnClickGateRMS(object sender, RoutedEventArgs e)
        {
            byte[] empty = new byte[2];
            empty[0] = 1;
            m_SurfaceObj.HardwareEvent(empty, BaseObject.HardwareEventIds.Dynamics_Gate_RMS);
        }
        #endregion

        #region DP - OFF text mousedown events
        /// <summary>
        /// The OFF labels forward their mouse-down to the matching switch handler, so tapping a
        /// label sends the same event as the switch itself.
        /// </summary>
        private void OnMouseDownOffCompressor(object sender, MouseButtonEventArgs e)
        {
            OnCanvasCompressorMouseUp(sender, e);
        }

        private void OnMouseDownOffSideChain(object sender, MouseButtonEventArgs e)
        {
            OnCanvasSideChainMouseUp(sender, e);
        }

        private void OnMouseDownOffGate(object sender, MouseButtonEventArgs e)
        {
            OnClickGateONOFF(sender, e);
        }
        #endregion
    }
}
