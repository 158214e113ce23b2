/*
 * Drives a WPF panel for a compressor and a side-chain EQ. Each CLR setter stores its value with
 * SetValue, raises PropertyChanged (all except the vintage and surface-object setters), copies the
 * value to a private field, updates labels or button looks and, for settings that shape a graph,
 * redraws that graph. Compressor settings go to DrawCompressorGraph, which passes them to
 * CalcGraph1; CalcGraph1 calls CalcVComp once per pixel column to rebuild the transfer curve and
 * threshold lines. Side-chain settings are written into eqd.eqdataLowBand, turned into a response
 * curve in array1 by CalcEQGraphicInd, and plotted by DrawPointArray. Dynamics_Values turns raw
 * signed meter readings into bar heights through two lookup tables, with a peak hold, and sets
 * them directly or through the Dispatcher; the click handlers only send a two-byte message with an
 * event id to the surface object.
 */
using Galritra.Objects;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for DynamicsControlLargeOutput.xaml
    /// </summary>
    public partial class DynamicsControlLargeOutput : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Sizes array1 and the EQ calculator in the constructor and bounds the plotting loop in
        /// DrawPointArray, so it must equal array1's length whenever a curve is drawn; 200 points
        /// spaced 1.5 px from x = 5 span x = 5 to 303.5.
        /// </summary>
        public int NUMBEROFPOINTS = 200;
        /// <summary>
        /// Like every registration here it has no metadata, so a property change runs no callback
        /// and all UI work happens in the CLR setters below.
        /// </summary>
        public static readonly DependencyProperty Dynamics_SurfaceObj_Property =
            DependencyProperty.Register("Dynamics_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(DynamicsControlLargeOutput));
        /// <summary>
        /// EQ calculator shared by all side-chain setters: they write gain, frequency and Q into
        /// the bell, hs and ls sections of eqdataLowBand, then ask it to fill array1 with the
        /// response curve.
        /// </summary>
        public EQDATA_Class eqd;
        /// <summary>
        /// Response curve filled by CalcEQGraphicInd and plotted by DrawPointArray; allocated once
        /// in the constructor and reused for every redraw.
        /// </summary>
        private float[] array1;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Private copies of the compressor settings, written by each setter right after SetValue
        /// and used for that setter's label text; the getters read the dependency property store,
        /// so these initial values are not what the getters return before a setter runs.
        /// </summary>
        private float compressor_AttackTime_Value = 20;
        private float compressor_HoldTime_Value = 5;
        private int compressor_InOut_Value = 0;
        private int compressor_Knee_Value = 0;
        private float compressor_MakeUpGain_Value = 0;
        private float compressor_Ratio_Value = 1;
        private float compressor_ReleaseTime_Value = 5;
        private float compressor_Reduction_Value = 0;
        private int compressor_Vintage_Value = 0;
        private int compressor_RMS_Value = 0;
        private float compressor_ThresholdLevel_Value = 0;

        /// <summary>
        /// Private copies of the side-chain settings; the constructor copies their initial values
        /// (frequency 20, gain 0, Q 1) into all three EQ sections before any setter has run.
        /// </summary>
        private float sideChain_CutBoost_Value = 0;
        private float sideChain_FreqSV_Value = 20;
        private int sideChain_HIGH_Shelf_Value = 0;
        private int sideChain_InOut_Value = 0;
        private float sideChain_Q_Value = 1;
        private int sideChain_Shelf_Value = 0;



        /// <summary>
        /// Receiver of every hardware event the click handlers send; set only by the
        /// Dynamics_SurfaceObjectSV_Value setter, so it must be assigned before the user can click.
        /// </summary>
        private Galritra.Objects.SurfaceObject m_SurfaceObj;


        /// <summary>
        /// Side-chain settings; the matching CLR properties below do the EQ recalculation and
        /// redraw.
        /// </summary>
        public static readonly DependencyProperty SideChain_CutBoost_Property =
            DependencyProperty.Register("SideChain_CutBoost_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static readonly DependencyProperty SideChain_FreqSV_Property =
            DependencyProperty.Register("SideChain_FreqSV_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static readonly DependencyProperty SideChain_HIGH_Shelf_Property =
            DependencyProperty.Register("SideChain_HIGH_Shelf_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static readonly DependencyProperty SideChain_InOut_Property =
            DependencyProperty.Register("SideChain_InOut_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static readonly DependencyProperty SideChain_Q_Property =
            DependencyProperty.Register("SideChain_Q_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static readonly DependencyProperty SideChain_Shelf_Property =
            DependencyProperty.Register("SideChain_Shelf_Value", typeof(int), typeof(DynamicsControlLargeOutput));


        /// <summary>
        /// Compressor settings; the threshold, ratio, vintage and knee setters redraw the
        /// compressor graph, the others only update labels or buttons.
        /// </summary>
        public static DependencyProperty Compressor_AttackTime_Property =
            DependencyProperty.Register("Compressor_AttackTime_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_HoldTime_Property =
            DependencyProperty.Register("Compressor_HoldTime_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_InOut_Property =
            DependencyProperty.Register("Compressor_InOut_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_Knee_Property =
            DependencyProperty.Register("Compressor_Knee_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_Vintage_Property =
            DependencyProperty.Register("Compressor_Vintage_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_MakeUpGain_Property =
            DependencyProperty.Register("Compressor_MakeUpGain_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_Ratio_Property =
            DependencyProperty.Register("Compressor_Ratio_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_ReleaseTime_Property =
            DependencyProperty.Register("Compressor_ReleaseTime_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_Reduction_Property =
            DependencyProperty.Register("Compressor_Reduction_Value", typeof(float), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_RMS_Property =
            DependencyProperty.Register("Compressor_RMS_Value", typeof(int), typeof(DynamicsControlLargeOutput));

        public static DependencyProperty Compressor_ThresholdLevel_Property =
            DependencyProperty.Register("Compressor_ThresholdLevel_Value", typeof(float), typeof(DynamicsControlLargeOutput));


        public float Compressor_AttackTime_Value
        {
            get { return (float)GetValue(Compressor_AttackTime_Property); }
            set
            {
                SetValue(Compressor_AttackTime_Property, value);
                NotifyUpdate("Compressor_AttackTime_Value");
                this.compressor_AttackTime_Value = value;
                // Whole numbers are shown without decimals and others with one: 20 gives "20 mS",
                // 2.5 gives "2.5 mS".
                string strAttackTime;
                int iAttackTime = (int)this.compressor_AttackTime_Value;
                if (iAttackTime == this.compressor_AttackTime_Value) strAttackTime = this.compressor_AttackTime_Value.ToString("N0", BaseObject.CultureNumberFormat);
                else strAttackTime = this.compressor_AttackTime_Value.ToString("N1", BaseObject.CultureNumberFormat);
                // The argument is already a string, which String.Format passes through unchanged,
                // so the "{0:0.##}" pattern has no effect and the empty array argument is not
                // referenced by the pattern.
                this.CompressorAttackTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", strAttackTime, new object[] { }) + " mS";
            }
        }

        /// <summary>
        /// Only stores the value; nothing shown here depends on it.
        /// </summary>
        public float Compressor_HoldTime_Value
        {
            get { return (float)GetValue(Compressor_HoldTime_Property); }
            set
            {
                SetValue(Compressor_HoldTime_Property, value);
                NotifyUpdate("Compressor_HoldTime_Value");
                this.compressor_HoldTime_Value = value;
            }
        }

        public int Compressor_Vintage_Value
        {
            get { return (int)GetValue(Compressor_Vintage_Property); }
            set
            {
                SetValue(Compressor_Vintage_Property, value);

                // Unlike the other setters this one raises no PropertyChanged. A value of 0 shows
                // the Vintage text and 1 or more the Classic text in the hold-time label; a
                // negative value leaves the label as it was. The graph is redrawn because
                // CalcGraph1 and CalcVComp shape the curve differently when this value is 0.
                this.compressor_Vintage_Value = value;
                if (this.compressor_Vintage_Value == 0) this.Compressor_HoldTimeLbl.Content = Properties.Resources.Vintage;
                else if (this.compressor_Vintage_Value >= 1) this.Compressor_HoldTimeLbl.Content = Properties.Resources.Classic;

                DrawCompressorGraph();
            }
        }

        public int Compressor_InOut_Value
        {
            get { return (int)GetValue(Compressor_InOut_Property); }
            set
            {
                SetValue(Compressor_InOut_Property, value);
                NotifyUpdate("Compressor_InOut_Value");
                this.compressor_InOut_Value = value;
                // Any positive value counts as in; 0 or less dims the compressor button to 0.2 and
                // shows a red OFF label. No redraw is needed, since DrawCompressorGraph always
                // passes 0 as the compressor-in flag.
                if (this.compressor_InOut_Value > 0)
                {
                    btnCompressor.Opacity = 1.0;
                    this.LabelCompressorOnOff.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnCompressor.Opacity = 0.2;
                    this.LabelCompressorOnOff.Content = "OFF";
                    this.LabelCompressorOnOff.Foreground = System.Windows.Media.Brushes.Red;
                    this.LabelCompressorOnOff.Visibility = Visibility.Visible;
                }

            }
        }

        public int Compressor_Knee_Value
        {
            get { return (int)GetValue(Compressor_Knee_Property); }
            set
            {
                SetValue(Compressor_Knee_Property, value);
                NotifyUpdate("Compressor_Knee_Value");
                this.compressor_Knee_Value = value;
                // Positive turns the knee button green, otherwise grey.
                if (this.compressor_Knee_Value > 0) this.CompressorKneeButton.Background = System.Windows.Media.Brushes.LawnGreen;
                else this.CompressorKneeButton.Background = System.Windows.Media.Brushes.Gray;

                DrawCompressorGraph();
            }
        }

        public float Compressor_MakeUpGain_Value
        {
            get { return (float)GetValue(Compressor_MakeUpGain_Property); }
            set
            {
                SetValue(Compressor_MakeUpGain_Property, value);
                NotifyUpdate("Compressor_MakeUpGain_Value");
                this.compressor_MakeUpGain_Value = value;
                // One decimal with the shared culture format, so 3 shows as "3.0 dB"; the later
                // "{0:0.##}" is applied to a string and changes nothing.
                string StrMakeupGainLevel = this.compressor_MakeUpGain_Value.ToString("N1", BaseObject.CultureNumberFormat);

                MakeUpGainIndicator.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", StrMakeupGainLevel) + " dB";
            }
        }

        public float Compressor_Ratio_Value
        {
            get { return (float)GetValue(Compressor_Ratio_Property); }
            set
            {
                SetValue(Compressor_Ratio_Property, value);
                NotifyUpdate("Compressor_Ratio_Value");
                this.compressor_Ratio_Value = value;
                // The ratio sets the slope of the drawn curve through k in CalcGraph1.
                DrawCompressorGraph();
            }
        }

        public float Compressor_ReleaseTime_Value
        {
            get { return (float)GetValue(Compressor_ReleaseTime_Property); }
            set
            {
                SetValue(Compressor_ReleaseTime_Property, value);
                NotifyUpdate("Compressor_ReleaseTime_Value");
                this.compressor_ReleaseTime_Value = value;

                // Below 1000 the value is shown with one decimal in mS, so 250 gives "250.0 mS";
                // from 1000 up it is divided by 1000 and formatted with up to two decimals in S,
                // so 1500 gives "1.5 S" and 1250 gives "1.25 S".
                string StrRelTimeLevel = this.compressor_ReleaseTime_Value.ToString("N1", BaseObject.CultureNumberFormat);

                if (this.compressor_ReleaseTime_Value < 1000)
                    this.Compressor_ReleaseTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", StrRelTimeLevel) + " mS";
                else
                    this.Compressor_ReleaseTimeLbl.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", this.compressor_ReleaseTime_Value / 1000) + " S";
            }
        }

        public int Compressor_RMS_Value
        {
            get { return (int)GetValue(Compressor_RMS_Property); }
            set
            {
                SetValue(Compressor_RMS_Property, value);
                NotifyUpdate("Compressor_RMS_Value");
                this.compressor_RMS_Value = value;
                // Positive turns the RMS button green, otherwise grey.
                if (this.compressor_RMS_Value > 0) this.CompressorRMSButton.Background = System.Windows.Media.Brushes.LawnGreen;
                else this.CompressorRMSButton.Background = System.Windows.Media.Brushes.Gray;
            }
        }

        public float Compressor_ThresholdLevel_Value
        {
            get { return (float)GetValue(Compressor_ThresholdLevel_Property); }
            set
            {
                SetValue(Compressor_ThresholdLevel_Property, value);
                NotifyUpdate("Compressor_ThresholdLevel_Value");
                this.compressor_ThresholdLevel_Value = value;
                // Uses the default float ToString, so this label follows the current culture
                // rather than BaseObject.CultureNumberFormat; with a period as decimal point -12.5
                // gives "-12.5 dB".
                this.ThresholdIndicator.Content = this.compressor_ThresholdLevel_Value.ToString() + " dB";
                DrawCompressorGraph();
            }
        }

        /// <summary>
        /// ContronlCompressor_SurfaceObject 
        /// </summary>
        public SurfaceObject Dynamics_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(Dynamics_SurfaceObj_Property); }
            set
            {
                SetValue(Dynamics_SurfaceObj_Property, value);
                // The click handlers use this field copy, not the dependency property.
                this.m_SurfaceObj = value;
            }
        }

        public float SideChain_CutBoost_Value
        {
            get { return (float)GetValue(SideChain_CutBoost_Property); }
            set
            {
                SetValue(SideChain_CutBoost_Property, value);
                NotifyUpdate("SideChain_CutBoost_Value");
                // All three sections get the same gain whatever the shelf mode.
                this.sideChain_CutBoost_Value = value;
                this.eqd.eqdataLowBand.bell.gain = this.sideChain_CutBoost_Value;
                this.eqd.eqdataLowBand.hs.gain = this.sideChain_CutBoost_Value;
                this.eqd.eqdataLowBand.ls.gain = this.sideChain_CutBoost_Value;
                // Shelf mode (any positive SideChain_Shelf_Value) asks the calculator for its
                // alternative slope, and a positive HIGH_Shelf value passes 4 instead of 1 in the
                // argument after the 0; the other arguments are the same in every such call.
                bool UseAlternativeVSlope = false;
                if (this.SideChain_Shelf_Value > 0) UseAlternativeVSlope = true;
                else UseAlternativeVSlope = false;

                if (this.SideChain_HIGH_Shelf_Value > 0)
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, UseAlternativeVSlope, this.array1);
                else
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, UseAlternativeVSlope, this.array1);

                // StrBoostDisplay already carries one decimal; the "{0:0.0}" pattern meets a
                // string and leaves it unchanged, so -3 shows as "-3.0 dB".
                string StrBoostDisplay = this.sideChain_CutBoost_Value.ToString("N1", BaseObject.CultureNumberFormat);
                string CSharpFormat = "{0:0.0}";
                SideChain_Boost.Content = String.Format(CSharpFormat, StrBoostDisplay) + " dB";
                // DrawPointArray reads array1, so it must run after the calculation that refills
                // it.
                DrawPointArray(array1);
            }
        }

        public float SideChain_FreqSV_Value
        {
            get { return (float)GetValue(SideChain_FreqSV_Property); }
            set
            {
                SetValue(SideChain_FreqSV_Property, value);
                NotifyUpdate("SideChain_FreqSV_Value");
                // Same three-section update and recalculation as the gain setter, with frequency
                // instead of gain.
                this.sideChain_FreqSV_Value = value;
                this.eqd.eqdataLowBand.bell.freq = this.sideChain_FreqSV_Value;
                this.eqd.eqdataLowBand.hs.freq = this.sideChain_FreqSV_Value;
                this.eqd.eqdataLowBand.ls.freq = this.sideChain_FreqSV_Value;
                bool UseAlternativeVSlope = false;
                if (this.SideChain_Shelf_Value > 0) UseAlternativeVSlope = true;
                else UseAlternativeVSlope = false;

                if (this.SideChain_HIGH_Shelf_Value > 0)
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, UseAlternativeVSlope, this.array1);
                else
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, UseAlternativeVSlope, this.array1);

                // Below 1000 Hz: one decimal in Hz at font size 18, so 250 gives "250.0 Hz". From
                // 1000 up: divided by 1000, one decimal in kHz at font size 17, so 2500 gives "2.5
                // kHz"; the "{0:0.00}" pattern meets a string and adds no second decimal.
                if (this.sideChain_FreqSV_Value < 1000)
                {
                    string StrFreq = this.sideChain_FreqSV_Value.ToString("N1", BaseObject.CultureNumberFormat);
                    this.SideChain_Frequency.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.0}", StrFreq) + " Hz";
                    this.SideChain_Frequency.FontSize = 18;
                }
                else
                {
                    this.SideChain_Frequency.FontSize = 17;
                    string StrFreq = (this.sideChain_FreqSV_Value / 1000).ToString("N1", BaseObject.CultureNumberFormat);
                    this.SideChain_Frequency.Content = String.Format(BaseObject.CultureNumberFormat, "{0:0.00}", StrFreq) + " kHz";
                }

                DrawPointArray(array1);
            }
        }

        public int SideChain_HIGH_Shelf_Value
        {
            get { return (int)GetValue(SideChain_HIGH_Shelf_Property); }
            set
            {
                SetValue(SideChain_HIGH_Shelf_Property, value);
                NotifyUpdate("SideChain_HIGH_Shelf_Value");
                this.sideChain_HIGH_Shelf_Value = value;
                // Positive selects the high shelf and labels the button "High Shelf"; otherwise
                // "Low Shelf".
                if (this.sideChain_HIGH_Shelf_Value > 0)
                {
                    this.HighShelfButton.Content = "High Shelf";
                }
                else
                {
                    this.HighShelfButton.Content = "Low Shelf";
                }

                // Only in shelf mode does this setter touch the EQ: the bell and the unselected
                // shelf get zero gain and the selected shelf gets the current cut/boost, so one
                // shelf shapes the curve. In bell mode only the button label changes; nothing is
                // recalculated or redrawn.
                if (this.SideChain_Shelf_Value > 0)
                {
                    this.BellShelfButton.Content = "Shelf";

                    if (this.SideChain_HIGH_Shelf_Value > 0)
                    {
                        this.eqd.eqdataLowBand.bell.gain = 0;
                        this.eqd.eqdataLowBand.ls.gain = 0;
                        this.eqd.eqdataLowBand.hs.gain = this.SideChain_CutBoost_Value;
                    }
                    else
                    {
                        this.eqd.eqdataLowBand.bell.gain = 0;
                        this.eqd.eqdataLowBand.hs.gain = 0;
                        this.eqd.eqdataLowBand.ls.gain = this.SideChain_CutBoost_Value;
                    }

                    // Always passes true for the alternative slope, since this branch runs only in
                    // shelf mode, and passes 20 where the other setters pass 10.
                    if (this.sideChain_HIGH_Shelf_Value > 0)
                        this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 20, 20000, NUMBEROFPOINTS, 0, 4, true, this.array1);
                    else
                        this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 20, 20000, NUMBEROFPOINTS, 0, 1, true, this.array1);

                    DrawPointArray(array1);
                }
            }
        }

        public int SideChain_InOut_Value
        {
            get { return (int)GetValue(SideChain_InOut_Property); }
            set
            {
                SetValue(SideChain_InOut_Property, value);
                NotifyUpdate("SideChain_InOut_Value");
                this.sideChain_InOut_Value = value;
                // The bell/shelf and high-shelf buttons are fully visible only when the side chain
                // is in and shelf mode is on (read from the private copy); every other case dims
                // them to 0.2.
                if (this.sideChain_InOut_Value > 0)
                {
                    btnSideChain.Opacity = 1.0;
                    this.BellShelfButton.Opacity = 1.0;
                    if (this.sideChain_Shelf_Value > 0)
                    {
                        this.BellShelfButton.Opacity = 1.0;
                        this.HighShelfButton.Opacity = 1.0;
                    }
                    else
                    {
                        this.BellShelfButton.Opacity = 0.2;
                        this.HighShelfButton.Opacity = 0.2;
                    }
                    this.LabelSideChainOnOff.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnSideChain.Opacity = 0.2;
                    this.BellShelfButton.Opacity = 0.2;
                    this.HighShelfButton.Opacity = 0.2;
                    this.LabelSideChainOnOff.Content = "OFF";
                    this.LabelSideChainOnOff.Foreground = System.Windows.Media.Brushes.Red;
                    this.LabelSideChainOnOff.Visibility = Visibility.Visible;
                }
            }
        }

        public float SideChain_Q_Value
        {
            get { return (float)GetValue(SideChain_Q_Property); }
            set
            {
                SetValue(SideChain_Q_Property, value);
                NotifyUpdate("SideChain_Q_Value");
                // Q goes into all three sections; in shelf mode this overrides the fixed 0.4 set
                // on entering shelf mode, until shelf mode is entered again.
                this.sideChain_Q_Value = value;
                this.eqd.eqdataLowBand.bell.q = this.sideChain_Q_Value;
                this.eqd.eqdataLowBand.hs.q = this.sideChain_Q_Value;
                this.eqd.eqdataLowBand.ls.q = this.sideChain_Q_Value;
                bool UseAlternativeVSlope = false;
                if (this.SideChain_Shelf_Value > 0) UseAlternativeVSlope = true;
                else UseAlternativeVSlope = false;

                if (this.SideChain_HIGH_Shelf_Value > 0)
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, UseAlternativeVSlope, this.array1);
                else
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, UseAlternativeVSlope, this.array1);

                DrawPointArray(array1);
            }
        }

        public int SideChain_Shelf_Value
        {
            get { return (int)GetValue(SideChain_Shelf_Property); }
            set
            {

                SetValue(SideChain_Shelf_Property, value);
                NotifyUpdate("SideChain_Shelf_Value");
                this.sideChain_Shelf_Value = value;
                // Entering shelf mode shows the high-shelf button in yellow, forces Q 0.4 on all
                // three sections and zeroes the bell and the unselected shelf. The selected shelf
                // keeps whatever gain it last received from the gain setter.
                if (this.SideChain_Shelf_Value > 0)
                {
                    this.BellShelfButton.Content = "Shelf";
                    this.HighShelfButton.Visibility = Visibility.Visible;
                    this.HighShelfButton.Background = System.Windows.Media.Brushes.Yellow;
                    const float vshelfq = (float)(0.4);
                    this.eqd.eqdataLowBand.hs.q = vshelfq;
                    this.eqd.eqdataLowBand.ls.q = vshelfq;
                    this.eqd.eqdataLowBand.bell.q = vshelfq;

                    // Button opacity follows the side-chain in/out state, matching the
                    // SideChain_InOut_Value setter.
                    if (this.SideChain_InOut_Value > 0)
                    {
                        this.BellShelfButton.Opacity = 1.0;
                        this.HighShelfButton.Opacity = 1.0;
                    }
                    else
                    {
                        this.BellShelfButton.Opacity = 0.2;
                        this.HighShelfButton.Opacity = 0.2;
                    }

                    if (this.SideChain_HIGH_Shelf_Value > 0)
                    {
                        this.eqd.eqdataLowBand.bell.gain = 0;
                        this.eqd.eqdataLowBand.ls.gain = 0;
                    }
                    else
                    {
                        this.eqd.eqdataLowBand.bell.gain = 0;
                        this.eqd.eqdataLowBand.hs.gain = 0;
                    }

                    if (this.SideChain_HIGH_Shelf_Value > 0)
                        this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 4, true, this.array1);
                    else
                        this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, true, this.array1);

                    DrawPointArray(array1);
                }
                else
                {
                    // Leaving shelf mode hides the high-shelf button and rebuilds all three
                    // sections from the current gain, frequency and Q getters, undoing the 0.4 Q
                    // and zeroed gains, then recalculates without the alternative slope and with 1
                    // in the shelf-selection argument.
                    this.BellShelfButton.Content = "Shelf";
                    this.BellShelfButton.Opacity = 0.2;
                    this.HighShelfButton.Opacity = 0.2;
                    this.HighShelfButton.Visibility = Visibility.Collapsed;
                    this.eqd.eqdataLowBand.bell.gain = this.SideChain_CutBoost_Value;
                    this.eqd.eqdataLowBand.bell.freq = this.SideChain_FreqSV_Value;
                    this.eqd.eqdataLowBand.ls.gain = this.SideChain_CutBoost_Value;
                    this.eqd.eqdataLowBand.ls.freq = this.SideChain_FreqSV_Value;
                    this.eqd.eqdataLowBand.hs.gain = this.SideChain_CutBoost_Value;
                    this.eqd.eqdataLowBand.hs.freq = this.SideChain_FreqSV_Value;
                    this.eqd.eqdataLowBand.hs.q = this.SideChain_Q_Value;
                    this.eqd.eqdataLowBand.ls.q = this.SideChain_Q_Value;
                    this.eqd.eqdataLowBand.bell.q = this.SideChain_Q_Value;
                    this.eqd.CalcEQGraphicInd(this.eqd.eqdataLowBand, 44100, 10, 20000, NUMBEROFPOINTS, 0, 1, false, this.array1);
                    DrawPointArray(array1);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from Dynamics_Values to set the three meter
        /// bar heights in pixels.
        /// </summary>
        private void UpdateDynUI(DynamicsControlLargeOutput obj, ushort IValue, ushort OValue, ushort CompressorReduction)
        {
            obj.InputMeterValue.Height = IValue;
            obj.OutputMeterValue.Height = OValue;
            obj.Compressor_GainReduction.Height = CompressorReduction;
        }

        /// <summary>
        /// Maps a gain reduction index, from 0 upward, to a bar height that rises to 260 and stays
        /// there. Indices into this table are reduced by inputMeterLookup.Length, so both tables
        /// must keep the same number of entries.
        /// </summary>
        private ushort[] gainReductMeterLookup = {
            0, 9, 17, 26, 34,                     // Combined Comp and Gate Gain Reduction Meter
            41, 49, 56, 63, 70,                   // 0dB to -60dB
            78, 86, 94, 98, 101,                  // Each marking into 1dB steps
            105, 109, 112, 116, 128,
            140, 142, 145, 147, 150,
            152, 154, 157, 159, 162,
            164, 166, 169, 171, 174,
            176, 179, 181, 184, 186, 189,
            191, 194, 196, 199, 201,
            203, 206, 208, 211, 213,
            215, 218, 220, 223, 225,
            227, 229, 232, 235, 237,
            239, 242, 244, 246, 248,
            251, 253, 255, 258, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260 };

        /// <summary>
        /// Maps a level index to a bar height that rises to 260 and stays there; Dynamics_Values
        /// caps its sum index at Length - 1.
        /// </summary>
        private ushort[] inputMeterLookup = {
            0,
            3, 7, 10, 14, 18,                     // Tick 1
            21, 25, 28, 32, 35,                   // -anything to 0dB
            39, 42, 45, 48, 52,
            57, 62, 66, 71, 76,                   // Tick 2
            81, 86, 92, 97, 103,                  // to +10dB
            108, 114, 119, 125, 130,
            135, 141, 146, 149, 153, 156,
            160, 163, 167, 170, 174,              // Tick 3
            178, 181, 185, 189, 192,              // to +20 dB
            196, 200, 204, 207, 211, 214,
            218, 223, 221, 225, 229, 232,
            236, 239, 243, 243, 244,              // Tick 4
            245, 246, 247, 248, 249,              // to +30dB
            250, 250, 251, 252, 253,
            254, 255, 256, 257, 257, 258,
            259, 260, 260, 260, 260, 260,      
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260, 260, 260,
            260, 260, 260, 260 };

        /// <summary>
        /// Scratch points reused by CalcGraph1; Point is a struct, so each Add stores a copy and
        /// later changes to the field do not move points already added.
        /// </summary>
        System.Windows.Point HV;
        System.Windows.Point aa;

        /// <summary>
        /// Peak-hold state in pixels carried between Dynamics_Values calls; input and output start
        /// at 260 and gain reduction at 0.
        /// </summary>
        private ushort CurrentInputPeak = 260;
        private ushort CurrentOutputPeak = 260;
        private ushort CurrentGainReductionPeak = 0;

        Int16 bodgeValue = 0;

        public void Dynamics_Values(sbyte RawLeftComp, sbyte RawRightComp, sbyte RawLeftGr, sbyte RawRightGr)
        {
            ushort Achannel = 0;            // Peak corrected values for both channels
            ushort Bchannel = 0;
            ushort GRvalue = 0;

            // See what is currently the highest gate / comp gain reduction value
            if (RawLeftGr > 0) RawLeftGr = 0;
            // Positive readings count as 0, so after negation every value lies between 0 and 128.
            if (RawRightGr > 0) RawRightGr = 0;
            if (RawLeftComp > 0) RawLeftComp = 0;
            if (RawRightComp > 0) RawRightComp = 0;

            // Negating -128 gives 128, still below the table length, so the modulo changes nothing
            // and the byte cast cannot overflow.
            byte LComp = (byte)((0 - RawLeftComp) % inputMeterLookup.Length);		// Normalisation (negate as received as -ve numbers
            byte RComp = (byte)((0 - RawRightComp) % inputMeterLookup.Length);
            byte LGains = (byte)((0 - RawLeftGr) % inputMeterLookup.Length);
            byte RGains = (byte)((0 - RawRightGr) % inputMeterLookup.Length);

            // The level index takes the smaller of the two comp readings and the reduction index
            // the larger of the two gain readings; GRvalue adds them and is capped at the last
            // table index. Example: comp -10 and -4 with gains -3 and -6 give Achannel 4, Bchannel
            // 6 and GRvalue 10.
            if (LComp > RComp) Achannel = (byte)RComp;
            else Achannel = (byte)LComp;

            if (LGains > RGains) Bchannel = (byte)LGains;
            else Bchannel = (byte)RGains;

            GRvalue = (ushort)(Achannel + Bchannel);

            if (GRvalue > (inputMeterLookup.Length - 1)) GRvalue = (ushort)(inputMeterLookup.Length - 1);


            // Peak hold: a height at or below the held value replaces it at once, while a higher
            // one makes the held value climb 2 px per call, so from a hold of 100 a reading of 150
            // gives 102 and a reading of 80 gives 80.
            Achannel = inputMeterLookup[Achannel];
            if (Achannel <= CurrentInputPeak)
                CurrentInputPeak = Achannel;
            else
            {
                if (CurrentInputPeak < 260) CurrentInputPeak += 2;
                else CurrentInputPeak = 260;
            }

            // GRvalue, the sum of both indices, drives the output bar with the same hold rule.
            GRvalue = inputMeterLookup[GRvalue];
            if (GRvalue <= CurrentOutputPeak)
                CurrentOutputPeak = GRvalue;
            else
            {
                if (CurrentOutputPeak < 260) CurrentOutputPeak += 2;
                else CurrentOutputPeak = 260;
            }


            // The gain reduction bar has no hold and follows each reading directly.
            Bchannel = gainReductMeterLookup[Bchannel];
            CurrentGainReductionPeak = Bchannel;

            // Catches the 2 px step from 259 to 261.
            if (CurrentInputPeak > 260) CurrentInputPeak = 260;
            if (CurrentOutputPeak > 260) CurrentOutputPeak = 260;
            if (CurrentGainReductionPeak > 260) CurrentGainReductionPeak = 260;

            // Sets the heights directly when already on the UI thread; otherwise queues
            // UpdateDynUI asynchronously with the values boxed at this moment, so later calls
            // cannot change what this update shows.
            if (this.Dispatcher.CheckAccess())
            {
                this.InputMeterValue.Height = CurrentInputPeak;
                this.OutputMeterValue.Height = CurrentOutputPeak;
                this.Compressor_GainReduction.Height = CurrentGainReductionPeak;
            }
            else
            {
                DispatcherOperation op = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new UpdateUIDelegate(UpdateDynUI), this, CurrentInputPeak, CurrentOutputPeak, CurrentGainReductionPeak);
            }

        }

        /// <summary>
        /// Signature BeginInvoke needs to call UpdateDynUI with the control and three heights.
        /// </summary>
        private delegate void UpdateUIDelegate(DynamicsControlLargeOutput obj, ushort a, ushort b, ushort c);

        /// <summary>
        /// Returns the compressor's gain change in dB for input indb. With vx the linear input,
        /// vr_1 the reciprocal of the linear threshold and vex the linear level p from CalcGraph1,
        /// the result equals k * r * (indb - threshold), where r starts as vx / (vx + vex) and
        /// grows from 0 well below p to 1 well above it.
        /// </summary>
        private double CalcVComp(double indb, double vr_1, double vex, double k, int vint)
        {
            double outdb;

            double vx = Math.Pow(10, indb * 0.05F);              // Input level As ratio
            // At an input equal to p, r is 0.5; squaring gives 0.25 and the vintage fourth power
            // 0.0625, so vintage mode eases into compression more slowly.
            double r = 1.0F - vex / (vx + vex);                  // Calc residual gain reduction
            r *= r;                                             // Square the residual gain reduction
            if (vint == 0) r *= r;                              // 4th power if vintage mode
            // Example: threshold -20, ratio 4 (k = -0.75), input 0 dB, non-vintage so p = -26: r
            // is about 0.952, squared 0.907, giving about -13.6 dB.
            double vdif2 = Math.Exp(Math.Log(vx * vr_1) * k * r);
            outdb = 20.0F * Math.Log10(vdif2);
            return outdb;
        }

        /// <summary>
        /// Rebuilds the compressor graph: clears the three polylines, draws a horizontal line at
        /// the makeup-adjusted threshold and a vertical one at the threshold, then one curve point
        /// per pixel column. frange1 + frange2 is the dB span of the square plot; with the -80 and
        /// -20 from DrawCompressorGraph it is -100, so a (pixels per dB) is negative and the
        /// columns run down from 0 dB.
        /// </summary>
        private void CalcGraph1(float frange1, double frange2, int w, int h, int CompIn, double CompThres,
            double CompRatio, double CompMakeUp, int CompVintMode, int GateIn, double GateThres, double GateDepth,
            int LimIn, double LimThres)
        {
            double vx, vstepdb;
            double a, b, c, d, e, f, k, p;
            c = GateDepth;		// Gate depth dB
            d = LimThres;		// Limiter threshold dB

            polyline3.Points.Clear();
            polylineH.Points.Clear();
            polylineV.Points.Clear();

            // Thresholds above 0 dB are treated as 0.
            if (CompThres > 0) CompThres = 0F;

            if (CompIn == 1)	// If Comp bypassed then bypass comp ratio & makeup gain
            {
                CompRatio = 1.0F;
                CompMakeUp = 0.0F;
            }

            e = 0.0F;
            f = 0.0F;
            k = 0.0F;
            p = CompThres - 6.0F; 	// makeup gain compensation start threshold, default -6dB
            if (CompVintMode == 0) p = CompThres - 40.0F; // Vintage mode start comp threshold, default = -40dB
            // e and f are the linear forms of the threshold (inverted) and of p, passed to
            // CalcVComp as vr_1 and vex.
            e = 1.0F / (Math.Pow(10, CompThres * 0.05F));
            f = Math.Pow(10, p * 0.05F);
            // Ratio 4 gives k = -0.75 and ratio 1 gives 0, a straight unity line.
            if (CompRatio < 50.0F) k = (1.0F / CompRatio - 1.0F);	// Compressor Ratio

            // Draw the Horizonatal & vertical Threshold lines
            a = ((float)w) / (frange1 + frange2);
            b = 1 / a;
            // n is the y of the horizontal line and q the x of the vertical one. Example with w =
            // h = 100, CompThres -20 and no makeup: a = -1, n = 20, q = 100 - 20 = 80.
            int n = (int)((CompThres + CompMakeUp) * a);
            int q = h - (int)((CompThres) * a);

            // Draw Horizontal Threshold Line
            HV.X = 0;
            HV.Y = n;
            // Labels sit 14 px above the horizontal line and 22 px left of the vertical one;
            // lblData1_1 repeats lblData1's text, so DrawCompressorGraph must set that text before
            // calling here.
            Canvas.SetTop(lblData1, n - 14);
            polylineH.Points.Add(HV);
            HV.X = w;
            HV.Y = n;
            polylineH.Points.Add(HV);

            // Draw Vertical Threshold Line
            HV.X = q;
            HV.Y = 0;
            polylineV.Points.Add(HV);
            HV.X = q;
            HV.Y = h;
            Canvas.SetLeft(lblData1_1, q - 22);
            polylineV.Points.Add(HV);
            lblData1_1.Text = lblData1.Text;
            // End horizontal & vertical lines

            for (int i = 0; i < w; i++)
            {
                // Column i stands for input i * b dB, so with a = -1 column 0 is 0 dB and column
                // 30 is -30 dB.
                vstepdb = (i * b);		// Displayed Level x axis pre-gain
                // Gate and limiter apply only when their flags are 0; DrawCompressorGraph passes 1
                // for both, so its curve shows the compressor alone.
                if ((GateIn == 0) && (vstepdb < GateThres)) vstepdb -= c; //If gate is active then modify x axis 
                vx = vstepdb + CalcVComp(vstepdb, e, f, k, CompVintMode) + CompMakeUp; //resultant y axis @ x
                if ((LimIn == 0) && (vx > d)) vx = d;
                // Output dB back to pixels, shifted down 1 px and truncated toward zero: -13.6 dB
                // with a = -1 gives 13.6, then 14.6, then y = 14.
                double vy = vx * a;
                double t = ((int)vy) - vy;
                if (t < 0) t++;
                vy++;
                int v = (int)vy;
                // x is mirrored, so the 0 dB column lands at the right edge x = w and is the first
                // point added; the ratio label is then placed 14 px above that point, or at 2 if
                // that would leave the top.
                aa.X = w - i;	// Store x y coords for this point
                aa.Y = v;
                polyline3.Points.Add(aa);	// Store point that is part of the compression curve
            }

            // Update text top location of text compression level with the curve
            if (polyline3.Points.First().Y - 14 < 0)
                Canvas.SetTop(lblData2, (2));
            else
                Canvas.SetTop(lblData2, polyline3.Points.First().Y - 14);

        }  //End of crGraph1

        /// <summary>
        /// Refreshes the two labels and redraws the curve from the threshold, ratio and vintage
        /// getters, passing 0 for makeup and compressor-in and 1 for gate and limiter. Threshold
        /// shows with no decimals ("-12.4" gives "-12 dB") and ratio with one ("4" gives "4.0").
        /// </summary>
        public void DrawCompressorGraph()
        {
            // Draw the initial graph with original defaults

            circleG.Visibility = System.Windows.Visibility.Hidden;
            lblData1.Visibility = System.Windows.Visibility.Visible;
            lblData1_1.Visibility = System.Windows.Visibility.Visible;

            lblData1.Text = String.Format(BaseObject.CultureNumberFormat, "{0:0}",
                this.Compressor_ThresholdLevel_Value) + " dB";

            lblData2.Text = String.Format(BaseObject.CultureNumberFormat, "{0:0.0}",
                this.Compressor_Ratio_Value);

            // The drawn threshold is 20 dB below the set value, so a setting of 0 puts the lines
            // at -20 dB. The button width serves as both width and height, keeping the plot
            // square.
            float frange1 = this.Compressor_ThresholdLevel_Value - 20;
            CalcGraph1(-80, -20, (int)btnCompressor.Width, (int)btnCompressor.Width,
                0, frange1, this.Compressor_Ratio_Value,
                0, this.Compressor_Vintage_Value, 1, -40, 10, 1, -6);

        } // end drawcompressorgraph

        /// <summary>
        /// Plots array1 around the baseline y = 100 as y = 100 - (int)(value * a), with a = 100/18
        /// ≈ 5.56 px per unit in shelf mode and 100/24/1.5 ≈ 2.78 in bell mode; a bell value of 6
        /// gives y = 100 - 16 = 84. Points are 1.5 px apart from x = 5.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {
            //yranges go from -20 to +20
            float h = 100;
            polyline.Points.Clear();

            float a;
            if (this.SideChain_Shelf_Value > 0)
            {
                a = h / 18; // range of ± 9; Use other graph for shelf
            }
            else
            {
                a = h / 24;	// range of ± 12
                a = (float)(a / 1.5);
            }
            // Local point shadowing the HV field, reused for every Add, which copies it.
            Point HV = new Point();
            for (int i = 0; i < this.NUMBEROFPOINTS; i++)
            {

                if (HV.X >= 0)
                {
                    HV.X = i * 1.5 + 5;
                    double vp = h + (-1) * (int)(array1[i] * a);
                    HV.Y = vp;
                    polyline.Points.Add(HV);
                }
            }


        }

        /// <summary>
        /// InitializeComponent must run first because DrawCompressorGraph and the setters use named
        /// elements. The EQ data gets one bell section, and all three sections start unbypassed
        /// with the side-chain field defaults; eqd and array1 must exist before any side-chain
        /// setter is called.
        /// </summary>
        public DynamicsControlLargeOutput()
        {
            InitializeComponent();
            this.eqd = new EQDATA_Class(NUMBEROFPOINTS);

            this.array1 = new float[NUMBEROFPOINTS];
            this.eqd.eqdataLowBand = new EQDATA_Class.EQ_DATA();
            this.eqd.eqdataLowBand.numbell = 1;
            this.eqd.eqdataLowBand.bell.bypass = 0;				//byte 
            this.eqd.eqdataLowBand.bell.type = 5;				//byte 
            this.eqd.eqdataLowBand.bell.freq = this.sideChain_FreqSV_Value;			//float 
            this.eqd.eqdataLowBand.bell.boValidQInit = false;
            this.eqd.eqdataLowBand.bell.boValidGainInit = false;
            this.eqd.eqdataLowBand.bell.boValidFreqInit = false;
            this.eqd.eqdataLowBand.bell.gain = this.sideChain_CutBoost_Value;			//float 
            this.eqd.eqdataLowBand.bell.q = this.sideChain_Q_Value;			//float 
            this.eqd.eqdataLowBand.hs.bypass = 0;				//byte 
            this.eqd.eqdataLowBand.hs.freq = this.sideChain_FreqSV_Value;				//float 
            this.eqd.eqdataLowBand.hs.gain = this.sideChain_CutBoost_Value;			//float 
            this.eqd.eqdataLowBand.hs.q = this.sideChain_Q_Value;				//float 
            this.eqd.eqdataLowBand.ls.bypass = 0;				//byte 
            this.eqd.eqdataLowBand.ls.freq = this.sideChain_FreqSV_Value;				//float 
            this.eqd.eqdataLowBand.ls.gain = this.sideChain_CutBoost_Value;			//float 
            this.eqd.eqdataLowBand.ls.q = this.sideChain_Q_Value;				//float 

            this.aa = new Point();
            this.HV = new Point();
            // Draws once from the getters' current values, before any setter has run.
            DrawCompressorGraph();
        }

        /// <summary>
        /// Raises PropertyChanged with the given name when anyone is subscribed; callers pass their
        /// own CLR property name.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Every handler sends the same two bytes {1, 0} with its own event id and changes no local
        /// state; this one and the compressor graph button send the same in/out id.
        /// </summary>
        private void OnCanvasCompressorMouseUp(object sender, MouseButtonEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Compressor_InOut);
        }

        private void OnCanvasSideChainMouseUp(object sender, MouseButtonEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_SideChain_InOut);
        }

        private void OnClickBell(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_SideChain_Shelf);
        }

        private void OnClickCompressorGraphButton(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Compressor_InOut);
        }

        private void OnClickCompressorKnee(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Compressor_Knee);
        }

        private void OnClickCompressorRMS(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Compressor_RMS);
        }

        private void OnClickGateONOFF(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Gate_InOut);
        }

        private void OnClickGateRMS(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_Gate_RMS);
        }

        private void OnClickHighShelfButton(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_SideChain_HIGH_Shelf);
        }

        private void OnClickSideChain(object sender, System.Windows.RoutedEventArgs e)
        {
            byte[] bBytes = { 1, 0 };
            this.m_SurfaceObj.HardwareEvent(bBytes, BaseObject.HardwareEventIds.Dynamics_SideChain_InOut);
        }

        /// <summary>
        /// Mouse-down forwards to the mouse-up handler, so the in/out event goes out on press.
        /// </summary>
        private void OnMouseDownOffCompressor(object sender, MouseButtonEventArgs e)
        {
            OnCanvasCompressorMouseUp(sender, e);
        }

        private void OnMouseDownOffSideChain(object sender, MouseButtonEventArgs e)
        {
            OnCanvasSideChainMouseUp(sender, e);
        }
    }
}
