/*
 * A WPF control that draws the response curve of one high-frequency EQ band, shows a gain,
 * frequency and Q readout, and passes the user's clicks on to a SurfaceObject. Outside code
 * assigns the frequency, gain, Q, shelf and bypass properties. Each curve setter copies its value
 * into the bell, high-shelf and low-shelf sections of eqd.eqdataHFMidBand, has CalcEQGraphicInd
 * fill array4, redraws the polyline through DrawPointArray, then rebuilds indicatorlabel and
 * ValueString and raises PropertyChanged. In shelf mode the bell and low-shelf gains are zeroed,
 * so only the high-shelf section shapes the curve. The click handlers change nothing on screen;
 * they only send hardware events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Galritra.Objects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for EQ_HFBandFilter.xaml
    /// </summary>
    public partial class EQ_HFBandFilter : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// These are registered without metadata, so they start at 0, 0f or null and have no change
        /// callback. The setter logic in the CLR wrappers below runs only when a wrapper is
        /// assigned; a binding or a direct SetValue call changes the stored value without redrawing
        /// anything.
        /// </summary>
        public static readonly DependencyProperty HF_ByPassSV_Property = DependencyProperty.Register("HF_ByPassSV_Value", typeof(Int32), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_FreqSV_Property = DependencyProperty.Register("HF_FreqSV_Value", typeof(float), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_FrequencyMaximumSV_Property = DependencyProperty.Register("HF_FrequencyMaximumSV_Value", typeof(float), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_FrequencyMinimumSV_Property = DependencyProperty.Register("HF_FrequencyMinimumSV_Value", typeof(float), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_GainSV_Property = DependencyProperty.Register("HF_GainSV_Value", typeof(float), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_QSV_Property = DependencyProperty.Register("HF_QSV_Value", typeof(float), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_ShelfSV_Property = DependencyProperty.Register("HF_ShelfSV_Value", typeof(Int32), typeof(EQ_HFBandFilter));
        public static readonly DependencyProperty HF_SurfaceObj_Property = DependencyProperty.Register("HF_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(EQ_HFBandFilter));

        /// <summary>
        /// Output buffer, one value per plotted point. CalcEQGraphicInd overwrites it in place and
        /// DrawPointArray reads it straight afterwards. Its length is fixed in the constructor.
        /// </summary>
        public float[] array4;
        /// <summary>
        /// Holds the curve calculator and the band data. Its bell, hs and ls sections are rewritten
        /// by every curve setter.
        /// </summary>
        public EQDATA_Class eqd;
        /// <summary>
        /// It is 360 before the constructor body runs. It sizes array4 and eqd and sets
        /// DrawPointArray's loop count and x spacing. Changing it after construction does not
        /// resize array4.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        /// <summary>
        /// These backing fields mirror the dependency properties, but the getters read the
        /// dependency properties instead. The readout text takes gain and frequency from these
        /// fields but takes Q from the HF_QSV_Value property.
        /// </summary>
        private int HF_ByPassSV_value;
        private float HF_FreqSV_value;
        private float HF_FrequencyMaximumSV_value;
        private float HF_FrequencyMinimumSV_value;
        private float HF_GainSV_value;
        private float HF_QSV_value;
        private int HF_ShelfSV_value;
        /// <summary>
        /// Derived from the bypass value. It picks which branch UpdateIndicator applies.
        /// </summary>
        private bool showindicator = true;
        /// <summary>
        /// Assigned only through HF_SurfaceObjectSV_Value. Every click handler calls it, so it must
        /// be set before the user can click.
        /// </summary>
        private SurfaceObject m_SurfaceObj;

        /// <summary>
        /// Switches between two looks. ON hides the OFF label and the curve canvas and shows the
        /// shelf button. OFF shows a red "OFF" label and the canvas and hides the shelf button.
        /// </summary>
        private void UpdateIndicator()
        {
            if (showindicator == true)
            {
                OffOn.Foreground = System.Windows.Media.Brushes.GreenYellow;
                labelEQHFBandFilter.Foreground = System.Windows.Media.Brushes.Yellow;
                OffOn.Content = "ON";
                OffOn.Visibility = Visibility.Hidden;
                HighShelvHFMidBand.Visibility = Visibility.Visible;
                ScreenCanvas.Visibility = Visibility.Hidden;
            }
            else if (showindicator == false)
            {
                // Only the OFF branch forces the whole control visible. The ON branch leaves
                // this.Visibility as it was.
                this.Visibility = Visibility.Visible;
                labelEQHFBandFilter.Foreground = System.Windows.Media.Brushes.Red;
                OffOn.Foreground = System.Windows.Media.Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = Visibility.Visible;
                HighShelvHFMidBand.Visibility = Visibility.Hidden;
                ScreenCanvas.Visibility = Visibility.Visible;
            }

        }  //  UpdateIndicator()

        /// <summary>
        /// A value of exactly 1 selects the ON look. Any other value (0, 2 or a negative number)
        /// selects OFF.
        /// </summary>
        public int HF_ByPassSV_Value
        {
            get { return (Int32)GetValue(HF_ByPassSV_Property); }
            set
            {
                SetValue(HF_ByPassSV_Property, value);
                // SetValue has already run, so a PropertyChanged listener that reads the getter
                // sees the new value even though the backing field is updated afterwards.
                NotifyUpdate("HF_ByPassSV_Value");
                HF_ByPassSV_value = value;
                if (HF_ByPassSV_value == 1)
                    showindicator = true;
                else
                    showindicator = false;

                UpdateIndicator();
            }
        }

        /// <summary>
        /// A copy of the readout text, set by the frequency, gain, Q and shelf setters. It raises
        /// no change notification of its own.
        /// </summary>
        public string ValueString { get; set; }

        public float HF_FreqSV_Value
        {
            get { return (float)GetValue(HF_FreqSV_Property); }
            set
            {
                SetValue(HF_FreqSV_Property, value);
                HF_FreqSV_value = value;

                // The frequency goes into all three sections, so switching between bell and shelf
                // later does not need the frequency to be sent again.
                eqd.eqdataHFMidBand.bell.freq = HF_FreqSV_value;
                eqd.eqdataHFMidBand.hs.freq = HF_FreqSV_value;
                eqd.eqdataHFMidBand.ls.freq = HF_FreqSV_value;

                bool IfShelf;
                // This reads the dependency property. Its default of 0 means bell mode until a
                // positive shelf value is assigned.
                if (HF_ShelfSV_Value > 0)
                    IfShelf = true;
                else
                    IfShelf = false;

                int decimatefactor = 0;

                // The literal arguments are the same in every setter here. Only the shelf flag
                // changes between calls.
                eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100, 20, 20000, NUMBEROFPOINTS,
                                     decimatefactor, 4, IfShelf, array4);
                DrawPointArray(array4);

                float temp = HF_FreqSV_value;
                string val = temp.ToString();
                   
                    // Bell mode shows gain, frequency and Q; shelf mode leaves out Q. For gain 6,
                    // frequency 2500 and Q 0.7, bell mode shows "6.0 dB   2.5 kHz   0.70", with
                    // the decimal separator taken from BaseObject.CultureNumberFormat.
                    if (HF_ShelfSV_Value <= 0)
                    {
                      
                        // Below 1000 the frequency is shown in Hz with one decimal, so 800 shows
                        // as "800.0 Hz". From 1000 up it is divided by 1000 and shown in kHz, so
                        // 1000 shows as "1.0 kHz".
                        if (HF_FreqSV_value < 1000)
                            indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                        else
                            indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                    }
                        
                    else
                    {
                        if (HF_FreqSV_value < 1000)
                            indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  " ;
                        else
                            indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  ";
                    }
                   
                // This is kept in step with the label so other code can read the readout without
                // touching the control.
                ValueString = indicatorlabel.Content.ToString();

                NotifyUpdate("HF_FreqSV_Value");
            }
        }

        /// <summary>
        /// The minimum and maximum are stored and announced only. No setter here checks or limits
        /// the frequency against them.
        /// </summary>
        public float HF_FrequencyMaximumSV_Value
        {
            get { return (float)GetValue(HF_FrequencyMaximumSV_Property); }
            set
            {
                SetValue(HF_FrequencyMaximumSV_Property, value);
                NotifyUpdate("HF_FrequencyMaximumSV_Value");
                HF_FrequencyMaximumSV_value = value;
            }
        }

        public float HF_FrequencyMinimumSV_Value
        {
            get { return (float)GetValue(HF_FrequencyMinimumSV_Property); }
            set
            {
                SetValue(HF_FrequencyMinimumSV_Property, value);
                NotifyUpdate("HF_FrequencyMinimumSV_Value");
                HF_FrequencyMinimumSV_value = value;
            }
        }
        
        /// <summary>
        /// The gain setter follows the same path as the frequency setter. It also moves the readout
        /// and the shelf button according to the sign of the gain.
        /// </summary>
        public float HF_GainSV_Value
        {
            get { return (float)GetValue(HF_GainSV_Property); }
            set
            {
                SetValue(HF_GainSV_Property, value);
                HF_GainSV_value = value;

                eqd.eqdataHFMidBand.bell.gain = HF_GainSV_value;
                eqd.eqdataHFMidBand.hs.gain = HF_GainSV_value;
                eqd.eqdataHFMidBand.ls.gain = HF_GainSV_value;

                bool ifshelf;
                if (HF_ShelfSV_Value > 0)
                {
                    ifshelf = true;
                    // Only hs keeps the gain, so the drawn curve is the high shelf alone. Leaving
                    // shelf mode restores these gains in the HF_ShelfSV_Value setter.
                    eqd.eqdataHFMidBand.bell.gain = 0;
                    eqd.eqdataHFMidBand.ls.gain = 0;
                }
                else { ifshelf = false; }

                int decimatefactor = 0;

                eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100, 20, 20000, NUMBEROFPOINTS,
                                    decimatefactor, 4, ifshelf, array4);

                DrawPointArray(array4);

                
                // The zero line sits at y = 99 in DrawPointArray, and canvas y grows downward. A
                // boost (gain 0 or more) draws the curve upward, so the label goes below the line
                // at 110. A cut draws it downward, so the label goes above the line at 50.
                if (HF_GainSV_value >= 0)
                {
                    Canvas.SetTop(HighShelvHFMidBand, 105);
                    Canvas.SetTop(indicatorlabel, 110);
                }
                else
                {
                    Canvas.SetTop(HighShelvHFMidBand, 38);
                    Canvas.SetTop(indicatorlabel, 50);
                }

                 // This fires before the label is rebuilt. A listener that reads ValueString from
                 // inside the event still gets the previous text.
                 NotifyUpdate("HF_GainSV_Value");

                if (HF_ShelfSV_Value <= 0)
                {
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                }
                else
                {
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  ";
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  ";
                }
                ValueString = indicatorlabel.Content.ToString();


            }
        }

        /// <summary>
        /// Q goes into all three sections and the curve is recomputed even in shelf mode, although
        /// the shelf readout does not show it.
        /// </summary>
        public float HF_QSV_Value
        {
            get { return (float)GetValue(HF_QSV_Property); }
            set
            {
                SetValue(HF_QSV_Property, value);
                HF_QSV_value = value;

                eqd.eqdataHFMidBand.bell.q = HF_QSV_value;
                eqd.eqdataHFMidBand.hs.q = HF_QSV_value;
                eqd.eqdataHFMidBand.ls.q = HF_QSV_value;

                bool IfShelf;
                if (HF_ShelfSV_Value > 0)
                    IfShelf = true;
                else
                    IfShelf = false;

                // The literal 360 equals NUMBEROFPOINTS's starting value, which is the length
                // array4 gets in the constructor.
                int NumberInEq = 360;
                int decimatefactor = 0;

                eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100, 20, 20000, NumberInEq,
                                    decimatefactor, 4, IfShelf, array4);

                DrawPointArray(array4);


                NotifyUpdate("HF_QSV_Value");
              
                if (HF_ShelfSV_Value <= 0)
                { 
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                }
                else
                {
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  ";
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  ";
                }

                ValueString = indicatorlabel.Content.ToString();



            }
        }

        /// <summary>
        /// Any positive value selects shelf mode; 0 or a negative value selects bell mode. Each
        /// branch rebuilds the section gains and redraws before the readout is refreshed.
        /// </summary>
        public int HF_ShelfSV_Value
        {
            get { return (Int32)GetValue(HF_ShelfSV_Property); }
            set
            {
                SetValue(HF_ShelfSV_Property, value);
               
                HF_ShelfSV_value = value;

                if (value > 0)
                {
                    HighShelvHFMidBand.Content = "Shelf";
                    HighShelvHFMidBand.Opacity = 1;

                    // Silences the bell and low-shelf sections, so only hs contributes, the same
                    // as the gain setter does in shelf mode.
                    eqd.eqdataHFMidBand.bell.gain = 0;
                    eqd.eqdataHFMidBand.ls.gain = 0;

                    bool ifshelf = true;
                    int decimatefactor = 0;
                    int NumberOfPointInEQBand = 360;

                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100, 20, 20000, NumberOfPointInEQBand,
                                       decimatefactor, 4, ifshelf, array4);
                    DrawPointArray(array4);
                }
                else
                {
                    // The button text is the same in both modes; only the opacity (1 against 0.4)
                    // shows which mode is active.
                    HighShelvHFMidBand.Content = "Shelf";
                    HighShelvHFMidBand.Opacity = 0.4;
                    // This reads the dependency properties, not the backing fields seeded in the
                    // constructor. Until gain and frequency have been assigned, it writes 0 into
                    // all three sections. Q is not restored because no setter here ever zeroes it.
                    eqd.eqdataHFMidBand.bell.gain = HF_GainSV_Value;
                    eqd.eqdataHFMidBand.bell.freq = HF_FreqSV_Value;

                    eqd.eqdataHFMidBand.ls.gain = HF_GainSV_Value;
                    eqd.eqdataHFMidBand.ls.freq = HF_FreqSV_Value;

                    eqd.eqdataHFMidBand.hs.gain = HF_GainSV_Value;
                    eqd.eqdataHFMidBand.hs.freq = HF_FreqSV_Value;



                    bool ifshelf = false;
                    int decimatefactor = 0;
                    int NumberOfPointInEQBand = 360;

                    eqd.CalcEQGraphicInd(eqd.eqdataHFMidBand, 44100, 20, 20000, NumberOfPointInEQBand,
                                       decimatefactor, 4, ifshelf, array4);
                    DrawPointArray(array4);
                }


                // As in the gain setter, listeners are told before ValueString changes.
                NotifyUpdate("HF_ShelfSV_Value");

                if (HF_ShelfSV_Value <= 0)
                {
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", HF_QSV_Value);
                }
                else
                {
                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value) + " Hz " + "  ";
                    else
                        indicatorlabel.Content = String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_GainSV_value) + " dB " + "  " + String.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", HF_FreqSV_value / 1000) + " kHz " + "  ";
                }
                ValueString = indicatorlabel.Content.ToString();


            }
        }

        /// <summary>
        /// Stores the target for hardware events. The click handlers read the mirrored field, not
        /// the dependency property.
        /// </summary>
        public SurfaceObject HF_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(HF_SurfaceObj_Property); }
            set
            {
                SetValue(HF_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public EQ_HFBandFilter()
        {
            InitializeComponent();

            // Only the backing fields are seeded here. The dependency properties keep their
            // default of 0, so nothing is drawn until a setter runs.
            HF_FrequencyMinimumSV_value = 10;
            HF_FrequencyMaximumSV_value = 20000;

            HF_FreqSV_value = 20000;
            HF_GainSV_value = 18.0f;
            HF_QSV_value = 1.0f;

            // The buffer is sized from NUMBEROFPOINTS as it stands now. DrawPointArray indexes it
            // from 0 to NUMBEROFPOINTS - 1.
            array4 = new float[NUMBEROFPOINTS];
            eqd = new EQDATA_Class(NUMBEROFPOINTS);

            // The band is set up with one bell section, and bell, hs and ls all get the same
            // frequency, gain and Q with bypass 0. The type and valid-flag values are passed on as
            // they are.
            eqd.eqdataHFMidBand = new EQDATA_Class.EQ_DATA();
            eqd.eqdataHFMidBand.numbell = 1;

            eqd.eqdataHFMidBand.bell.bypass = 0;
            eqd.eqdataHFMidBand.bell.type = 5;
            eqd.eqdataHFMidBand.bell.freq = HF_FreqSV_value;
            eqd.eqdataHFMidBand.bell.boValidQInit = false;
            eqd.eqdataHFMidBand.bell.boValidGainInit = false;
            eqd.eqdataHFMidBand.bell.boValidFreqInit = false;
            eqd.eqdataHFMidBand.bell.gain = HF_GainSV_value;

            eqd.eqdataHFMidBand.bell.q = HF_QSV_value;

            eqd.eqdataHFMidBand.hs.bypass = 0;
            eqd.eqdataHFMidBand.hs.freq = HF_FreqSV_value;
            eqd.eqdataHFMidBand.hs.gain = HF_GainSV_value;
            eqd.eqdataHFMidBand.hs.q = HF_QSV_value;

            eqd.eqdataHFMidBand.ls.bypass = 0;
            eqd.eqdataHFMidBand.ls.freq = HF_FreqSV_value;
            eqd.eqdataHFMidBand.ls.gain = HF_GainSV_value;
            eqd.eqdataHFMidBand.ls.q = HF_QSV_value;
        }

        /***************************************| EQ curve Drawing 
         * Zero line hight 67
         ***************************************************************/
        
        public void DrawPointArray(float[] arr)
        {
            // The zero line is at y = 32 + 67 = 99 on the canvas. Each call clears the polyline
            // and rebuilds it from arr.
            var zeroline = 67.0f;
            polyline.Points.Clear();
            
            float gainval;
            float val1;
            // Vertical pixels per unit of arr: 67/18*0.95 ≈ 3.536 in shelf mode, 67/36*0.98 ≈
            // 1.824 in bell mode. So 18 units in shelf mode or 36 in bell mode reach roughly 64 to
            // 66 pixels from the zero line.
            if (HF_ShelfSV_Value > 0)
            {
              gainval = (float)(zeroline / 18 * 0.95);
            }
            else
            {
                gainval = (float)(zeroline / 36 * 0.98);
            }
            // Horizontal spacing is 323/360 ≈ 0.897 pixels per point.
            val1 = (float)(323f / NUMBEROFPOINTS);

            // Point is a struct, so each Add stores a copy and reusing pt between loop passes is
            // harmless.
            Point pt = new Point();
            for (int z = 0; z < NUMBEROFPOINTS; z++)
            {
                pt.X = 27 + (z * val1);
                double value;
                // The value is negated because canvas y grows downward, and it is truncated to
                // whole pixels. For example, 18 in shelf mode gives (int)63.65 = 63, so y = 99 -
                // 63 = 36.
                if (HighShelvHFMidBand.IsChecked == false)
                    value = 32 + zeroline + (-1 * (int)(arr[z] * gainval));
                else
                    value = 32 + zeroline + (-1 * (int)(arr[z] * gainval));
                pt.X -= 10;
                pt.Y = value;
                // With x = 17 + z*0.897, points 0 to 11 fall left of 27 and are dropped. Drawing
                // starts at z = 12 (x ≈ 27.8) and ends at z = 359 (x ≈ 339.1).
                if (pt.X >= 27)
                    polyline.Points.Add(pt);
            }
        }//DrawPointArray(float[] arr) 

       /***************************************|Calc Poles and Zeros
         
         @params: freqval0, gainval0, qval0, filterval0
         * 
         ***************************************************************/ 
        
        private void CalcPolesAndZeros(float freqval0, float gainval0, float qval0, bool filterval0)
        {
            // Builds one second-order section from its zeros and poles. It then evaluates the
            // magnitude at 331 log-spaced frequencies, plots the result straight into the polyline
            // and updates the label text and position itself, without using array4 or eqd.
            double[] bandwidth = new double[4];
            double[] gainLinear = new double[4];
            double[] frequency = new double[4];
            double[] alpha = new double[4];

            // Bandwidth is these constants times |gain| and the scaled Q, plus an offset.
            double gainFactor = 0.0708602;
            double qFactor = 0.0011271;
            double bandOffset = 0.482575;

            polyline.Points.Clear();

            float[] gains = new float[4] { gainval0, 0, 0, 0 };
            // Q is scaled by 1000 before entering the bandwidth formula. Only index 0 of each
            // array is processed, because both loops stop at index < 1.
            float[] qValues = new float[4] { qval0 * 1000, 128, 128, 12 };
            float[] frequencies = new float[4] { freqval0, 0, 0, 0 };

            double[,] zeros = new double[4, 4];
            double[,] poles = new double[4, 4];

            // Each row of zeros and poles holds two complex roots as (real, imaginary) pairs at
            // columns 0-1 and 2-3.
            int real1 = 0, imag1 = 1, real2 = 2, imag2 = 3;

            double freq;
            double zeroProduct;
            double poleProduct;

            double[] bandIndices;
            double[] response;
            double[] responseFrequencies;

            double freqStep;
            int maxResponse;

            Point pt;
            string tString;

            for (int i = 0; i < 1; i++)
            {
                bandwidth[i] = gainFactor * Math.Abs(gains[i]) + qFactor * qValues[i] + bandOffset;

                // Converts gain in dB to a linear amplitude, so 6 dB gives 10^0.3 ≈ 1.995.
                gainLinear[i] = Math.Pow(10, gains[i] / 20);

                frequency[i] = frequencies[i];

                alpha[i] = 1 / Math.Sqrt(gainLinear[i]) * Math.Sinh(Math.Log(2) / 2 * bandwidth[i]);

                // The zeros are the roots of s² + A·α·ω·s + ω², with A the linear gain and ω the
                // frequency. dCalc is the b² term and gCalc the 4ac term of the quadratic formula.
                double dCalc = Math.Pow(gainLinear[i], 2) * Math.Pow(alpha[i], 2) * Math.Pow(frequency[i], 2);
                double gCalc = 4 * Math.Pow(frequency[i], 2);

                zeros[i, real1] = -gainLinear[i] * alpha[i] * frequency[i];
                zeros[i, real2] = zeros[i, real1];

                // If 4ω² is larger, the roots are a complex-conjugate pair sharing one real part.
                // Otherwise both are real and the square root is added to or subtracted from the
                // real part.
                if (gCalc > dCalc)
                {
                    zeros[i, imag1] = Math.Sqrt(Math.Abs(dCalc - gCalc));
                    zeros[i, imag2] = -zeros[i, imag1];
                }
                else
                {
                    zeros[i, imag1] = 0;
                    zeros[i, imag2] = 0;

                    zeros[i, real1] = zeros[i, real1] + Math.Sqrt(dCalc - gCalc);
                    zeros[i, real2] = zeros[i, real2] - Math.Sqrt(dCalc - gCalc);
                }

                // Halving completes (-b ± √disc)/2 for both the real and the imaginary parts.
                zeros[i, real1] /= 2;
                zeros[i, real2] /= 2;
                zeros[i, imag1] /= 2;
                zeros[i, imag2] /= 2;

                // The poles use the same quadratic without the gain factor: s² + α·ω·s + ω².
                dCalc = Math.Pow(alpha[i], 2) * Math.Pow(frequency[i], 2);

                poles[i, real1] = -alpha[i] * frequency[i];
                poles[i, real2] = poles[i, real1];

                if (gCalc > dCalc)
                {
                    poles[i, imag1] = Math.Sqrt(Math.Abs(dCalc - gCalc));
                    poles[i, imag2] = -poles[i, imag1];
                }
                else
                {
                    poles[i, imag1] = 0;
                    poles[i, imag2] = 0;

                    poles[i, real1] = poles[i, real1] + Math.Sqrt(dCalc - gCalc);
                    poles[i, real2] = poles[i, real2] - Math.Sqrt(dCalc - gCalc);
                }

                poles[i, real1] /= 2;
                poles[i, real2] /= 2;
                poles[i, imag1] /= 2;
                poles[i, imag2] /= 2;
            }
            
            //Frequency Value setup

            freq = 10.0;
            zeroProduct = 1;
            poleProduct = 1;

            bandIndices = new double[4];
            response = new double[331];
            responseFrequencies = new double[331];

            // The step is 10^0.01, giving 100 points per decade. Starting at 10 Hz, point 330
            // lands near 10·10^3.3 ≈ 19953 Hz.
            freqStep = 1.02329299228;

            bandIndices[0] = -1;
            bandIndices[1] = -1;
            bandIndices[2] = -1;
            bandIndices[3] = -1;


            maxResponse = -100000;

            for (int z = 0; z <= 330; z++)
            {
                for (int y = 0; y < 1; y++)
                {
                    // Each factor is the distance from the point j·freq to one root. Zero
                    // distances over pole distances give the magnitude of the response at freq.
                    zeroProduct *= Math.Sqrt(Math.Pow(zeros[y, real1], 2) + Math.Pow(freq - zeros[y, imag1], 2));
                    zeroProduct *= Math.Sqrt(Math.Pow(zeros[y, real2], 2) + Math.Pow(freq - zeros[y, imag2], 2));

                    poleProduct *= Math.Sqrt(Math.Pow(poles[y, real1], 2) + Math.Pow(freq - poles[y, imag1], 2));
                    poleProduct *= Math.Sqrt(Math.Pow(poles[y, real2], 2) + Math.Pow(freq - poles[y, imag2], 2));
                }

                //Frequency response at index z
                zeroProduct = 20 * Math.Log10(zeroProduct / poleProduct);
                // Negated so a boost plots upward on the canvas, and tripled for scale. The next
                // line truncates it to whole units.
                zeroProduct = -zeroProduct * 3;

                response[z] = (int)zeroProduct;

                if (response[z] >= maxResponse)
                    maxResponse = (int)response[z];

                // Each entry records the first index whose frequency reaches that band's
                // frequency. Bands 1 to 3 have frequency 0, so theirs become 0 at z = 0.
                if ((bandIndices[0] == -1) && (freq >= frequencies[0]))
                    bandIndices[0] = z;

                if ((bandIndices[1] == -1) && (freq >= frequencies[1]))
                    bandIndices[1] = z;

                if ((bandIndices[2] == -1) && (freq >= frequencies[2]))
                    bandIndices[2] = z;

                if ((bandIndices[3] == -1) && (freq >= frequencies[3]))
                    bandIndices[3] = z;

                // Reset for the next frequency, because the products are built up by
                // multiplication.
                zeroProduct = 1;
                poleProduct = 1;

                responseFrequencies[z] = freq;

                //Next frequency value calculation
                freq = freq * freqStep;
            }

            pt = new Point();
            for (int z = 0; z <= 330; z++)
            {

                pt.X = z;
                pt.X = pt.X + 25;
                // One pixel per point, so x runs from 25 to 355. A 0 dB response lands at y = 98.
                pt.Y = response[z] * 1.2 + 98.0;

                polyline.Points.Add(pt);
            }

            float temporary;

            // The test here is strictly greater than, so exactly 1000 is shown as "1000 Hz", while
            // the setters show it as "1.0 kHz".
            if (freqval0 > 1000)
            {
                temporary = freqval0 / 1000;
                tString = temporary.ToString();
                indicatorlabel.Content = string.Format("{0:0.##}", tString) + " kHz";
            }
            else
            {
                temporary = freqval0;
                tString = temporary.ToString();
                indicatorlabel.Content = string.Format("{0:0.##}", tString) + " Hz";
            }

            // Uses the same label placement as the gain setter: 110 for a boost, 50 for a cut.
            if (gainval0 >= 0)
                Canvas.SetTop(indicatorlabel, 110);
            else
                Canvas.SetTop(indicatorlabel, 50);
        } 

        /// <summary>
        /// Raises PropertyChanged only when something is subscribed, so setters can call it before
        /// any binding exists.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// The checked and unchecked handlers send the same payload, so the message does not say
        /// which state the box is now in.
        /// </summary>
        private void OnHighShelvHFMidBandChecked(object sender, RoutedEventArgs e)
        {
            // Send message to core
            byte[] byteValueData = new byte[2];  //Byte
            byteValueData[0] = 1;
            m_SurfaceObj.HardwareEvent(byteValueData, BaseObject.HardwareEventIds.HardwareEQ_HF_Shelf);
        }

        private void OnHighShelvHFMidBandUnchecked(object sender, RoutedEventArgs e)
        {
            // Send message to core
            byte[] byteValueData = new byte[2];  //Byte
            byteValueData[0] = 1;
            m_SurfaceObj.HardwareEvent(byteValueData, BaseObject.HardwareEventIds.HardwareEQ_HF_Shelf);
        }

        /// <summary>
        /// This does not mark the event handled, so the mouse-down keeps bubbling to parent
        /// elements.
        /// </summary>
        private void OnMouseDownOffHFBandfiler(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Send message to core
            byte[] byteValueData = new byte[2];  //Byte
            byteValueData[0] = 1;
            m_SurfaceObj.HardwareEvent(byteValueData, BaseObject.HardwareEventIds.HardwareEQ_HF);
        }

        private void OnShowIndicator(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // Marking the event handled stops the mouse-down from bubbling further, so parent
            // elements do not react to this click.
            e.Handled = true;
            // Send message to core
            byte[] byteValueData = new byte[2];  //Byte
            byteValueData[0] = 1;
            m_SurfaceObj.HardwareEvent(byteValueData, BaseObject.HardwareEventIds.HardwareEQ_HF);
        }


    } //public partial class EQ_HFBandFilter
}// namespace MelriRa.GUIControls
