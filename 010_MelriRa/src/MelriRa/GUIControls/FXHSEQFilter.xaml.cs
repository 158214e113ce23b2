/*
 * Draws a frequency-response curve and a value label for one high-band EQ section, and sends
 * clicks on it to a hardware surface object. Each dependency property for frequency, gain, Q and
 * shelf mode has a change callback that runs its CLR setter. That setter copies the value into a
 * backing field and writes it into the shared eqd band data. It then asks eqd to fill array4,
 * redraws the polyline from array4 and rebuilds the indicator label. The bypass property drives
 * showindicator instead, which decides which overlay is visible and which byte a click sends.
 */
namespace MelriRa.GUIControls
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for FXHSEQFilter.xaml
    /// </summary>
    public partial class FXHSEQFilter : UserControl
    {
        /// <summary>
        /// Response values filled by eqd.CalcEQGraphicInd and read back by DrawPointArray; its
        /// length is fixed at NUMBEROFPOINTS when the constructor runs.
        /// </summary>
        public float[] array4;
        public EQDATA_Class eqd;                                                  
      
        /// <summary>
        /// Copies of the dependency property values, written by the CLR setters. The label text is
        /// built from these fields, not from GetValue. A binding that sets a property with no
        /// change callback (the frequency minimum and maximum) bypasses the setter and leaves its
        /// field unchanged.
        /// </summary>
        private int HF_ByPassSV_value;
        private float HF_FreqSV_value;
        private float HF_FrequencyMaximumSV_value;
        private float HF_FrequencyMinimumSV_value;
        private float HF_GainSV_value;
        private float HF_QSV_value;
        private int HF_ShelfSV_value;
     
        /// <summary>
        /// Target of hardware events from the mouse handler; it stays null until
        /// HF_SurfaceObjectSV_Value is set.
        /// </summary>
        private Galritra.Objects.SurfaceObject m_SurfaceObj;
        
        /// <summary>
        /// Sizes array4 and eqd in the constructor, and DrawPointArray loops this many times over
        /// array4. Changing it after construction makes the loop bound and the array length
        /// disagree.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        private string hz_String;
        private string db_String;
        /// <summary>
        /// True when bypass equals 1. It selects the hidden-overlay state in UpdateIndicator and
        /// the byte 0 in the click handler.
        /// </summary>
        private bool showindicator = true;
        /// <summary>
        /// Seeds the backing fields and the bell, high-shelf and low-shelf entries of eqd with the
        /// same frequency, gain and Q. It must run after InitializeComponent, because the closing
        /// shelf assignment writes to indicatorlabel.
        /// </summary>
        public FXHSEQFilter()
        {
            this.InitializeComponent();
            HF_FrequencyMinimumSV_value = 10;
            HF_FrequencyMaximumSV_value = 20000;
            HF_FreqSV_value = 20000;
            HF_GainSV_value = 18;
            HF_QSV_value = 1;
            array4 = new float[NUMBEROFPOINTS];
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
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
            // Setting shelf mode here draws the first curve and label. It needs eqd to be built
            // already. With the seeded fields it shows "18.0 dB   20.0 kHz   ".
            HF_ShelfSV_Value = 1;
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }
   
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks VerticalView once, at load time, and later changes do not replay the storyboard.
        /// FindResource throws if the key is missing, and a resource that is not a Storyboard
        /// leaves sb null.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.VerticalView == true)
            {
                Storyboard sb = this.FindResource("VerticalViewStoryBoard") as Storyboard;
                sb.Begin();
            }
        }

        public bool VerticalView
        {
            get { return (bool)GetValue(VerticalView_Property); }
            set { SetValue(VerticalView_Property, value); }
        }
        public static readonly DependencyProperty VerticalView_Property =
          DependencyProperty.Register("VerticalView", typeof(bool), typeof(FXHSEQFilter), new FrameworkPropertyMetadata(false));


        /// <summary>
        /// The change callback runs the CLR setter. That setter's SetValue then sees an unchanged
        /// value and raises no second callback, so the setter body is not re-entered endlessly.
        /// </summary>
        public static readonly DependencyProperty HF_ByPassSV_Property =
            DependencyProperty.Register("HF_ByPassSV_Value", typeof(int), typeof(FXHSEQFilter),
                new PropertyMetadata((d, e) => ((FXHSEQFilter)d).HF_ByPassSV_Value = (int)e.NewValue));
        public int HF_ByPassSV_Value
        {
            get { return (int)GetValue(HF_ByPassSV_Property); }
            set
            {
                SetValue(HF_ByPassSV_Property, value);
                NotifyUpdate("HF_ByPassSV_Value");
                HF_ByPassSV_value = value;
                // Only the exact value 1 counts as bypassed, and any other number, negative ones
                // included, shows the OFF overlay.
                if (HF_ByPassSV_value == 1)
                    showindicator = true;
                else
                    showindicator = false;
                UpdateIndicator();
            }
        }

        public string ValueString { get; set; }

        public static readonly DependencyProperty HF_FreqSV_Property =
            DependencyProperty.Register("HF_FreqSV_Value", typeof(float), typeof(FXHSEQFilter),
                new PropertyMetadata((d, e) => ((FXHSEQFilter)d).HF_FreqSV_Value = (float)e.NewValue));
        public float HF_FreqSV_Value
        {
            get { return (float)GetValue(HF_FreqSV_Property); }
            set
            {
                SetValue(HF_FreqSV_Property, value);
                // Bell, high shelf and low shelf share one frequency, so all three entries move
                // together before the curve is recomputed.
                HF_FreqSV_value = value;
                eqd.eqdataHFMidBand.bell.freq = HF_FreqSV_value;
                eqd.eqdataHFMidBand.hs.freq = HF_FreqSV_value;
                eqd.eqdataHFMidBand.ls.freq = HF_FreqSV_value;
                // Refills array4 in place from the updated band data; DrawPointArray then reads
                // array4.
                eqd.CalcEQGraphicInd(
                eqd.eqdataHFMidBand,
                44100,
                20,
                20000,
                NUMBEROFPOINTS,
                0,
                4,
                true,
                array4);

                DrawPointArray(array4);

                float freqLbl = HF_FreqSV_value;
                string Hz = freqLbl.ToString();
              
                // The unit is chosen before rounding. 500 gives "500.0 Hz" and 20000 gives "20.0
                // kHz", but 999.99 passes the test and prints "1000.0 Hz".
                if (HF_FreqSV_value < 1000)
                {                
                    hz_String = string.Format("{0:0.0} Hz", HF_FreqSV_value);
                }
                else
                {                 
                    hz_String = string.Format("{0:0.0} kHz", HF_FreqSV_value / 1000);
                }
                // db_String is set only by the gain setter. If frequency changes first, Format
                // turns the null into empty text and the label reads " 20.0 kHz".
                indicatorlabel.Content = string.Format("{0} {1}", db_String, hz_String);
                HF_Hz_String = hz_String;
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("HF_FreqSV_Value");
            }
        }
        public static readonly DependencyProperty HF_Db_Property =
           DependencyProperty.Register("HF_Db_String",
               typeof(string), typeof(FXHSEQFilter));
        public string HF_Db_String
        {
            get { return (string)GetValue(HF_Db_Property); }
            set { SetValue(HF_Db_Property, value); }
        }

        public static readonly DependencyProperty HF_Hz_Property =
          DependencyProperty.Register("HF_Hz_String",
              typeof(string), typeof(FXHSEQFilter));
        public string HF_Hz_String
        {
            get { return (string)GetValue(HF_Hz_Property); }
            set { SetValue(HF_Hz_Property, value); }
        }
        /// <summary>
        /// No change callback is registered, so only assignments through the CLR wrapper update the
        /// backing field and raise PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty HF_FrequencyMaximumSV_Property =
            DependencyProperty.Register("HF_FrequencyMaximumSV_Value", typeof(float), typeof(FXHSEQFilter));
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

        public static readonly DependencyProperty HF_FrequencyMinimumSV_Property =
            DependencyProperty.Register("HF_FrequencyMinimumSV_Value", typeof(float), typeof(FXHSEQFilter));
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

        public static readonly DependencyProperty HF_GainSV_Property =
            DependencyProperty.Register("HF_GainSV_Value", typeof(float), typeof(FXHSEQFilter),
                new PropertyMetadata((d, e) => ((FXHSEQFilter)d).HF_GainSV_Value = (float)e.NewValue));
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
                bool shelf;
                // In shelf mode the bell and low-shelf gains are forced back to 0 after being set,
                // so only the high-shelf entry carries the new gain into the curve.
                if (HF_ShelfSV_Value > 0)
                {
                    shelf = true;
                    eqd.eqdataHFMidBand.bell.gain = 0;
                    eqd.eqdataHFMidBand.ls.gain = 0;
                }
                    
                else
                    shelf = false;

                eqd.CalcEQGraphicInd(
                eqd.eqdataHFMidBand,
                44100,
                20,
                20000,
                NUMBEROFPOINTS,
                0,
                4,
                shelf,
                array4);

                DrawPointArray(array4);
                // The label moves to top 110 for zero or positive gain and to top 50 for negative
                // gain.
                if (HF_GainSV_value >= 0)
                {
                    Canvas.SetTop(indicatorlabel, 110);
                }
                else
                {
                    Canvas.SetTop(indicatorlabel, 50);
                }
                NotifyUpdate("HF_GainSV_Value");
                // For a gain of -6.25 this yields "-6.3 dB", which is kept for the frequency
                // setter to recombine with hz_String.
                db_String = string.Format("{0:0.0} dB", HF_GainSV_value);
                indicatorlabel.Content = string.Format("{0} {1}", db_String, hz_String);
                HF_Db_String = db_String;
                ValueString = indicatorlabel.Content.ToString();
               
            }
        }

        public static readonly DependencyProperty HF_QSV_Property =
           DependencyProperty.Register("HF_QSV_Value", typeof(float), typeof(FXHSEQFilter),
               new PropertyMetadata((d, e) => ((FXHSEQFilter)d).HF_QSV_Value = (float)e.NewValue));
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
                   
                // Unlike the gain setter, this does not zero the bell or low-shelf gain; it only
                // passes the shelf flag, so those gains keep whatever was last written.
                bool shelf;
                if (HF_ShelfSV_Value > 0)
                    shelf = true;

                else
                    shelf = false;

                eqd.CalcEQGraphicInd(
                eqd.eqdataHFMidBand,
                44100, 
                20, 
                20000,
                NUMBEROFPOINTS, 
                0, 
                4,
                shelf,
                array4);

                DrawPointArray(array4);
                NotifyUpdate("HF_QSV_Value");
                     
                // Q is appended, with two decimals, only when shelf mode is zero or negative. In
                // shelf mode the label matches the one built by the shelf setter.
                if (HF_ShelfSV_Value <= 0)
                {

                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value) + " Hz   " + string.Format("{0:0.00}", HF_QSV_Value);
                    else
                        indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value / 1000) + " kHz   " + string.Format("{0:0.00}", HF_QSV_Value);
                }
                else
                {

                    if (HF_FreqSV_value < 1000)
                        indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value) + " Hz   ";
                    else
                        indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value / 1000) + " kHz   ";

                }
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        public static readonly DependencyProperty HF_ShelfSV_Property =
           DependencyProperty.Register("HF_ShelfSV_Value", typeof(int), typeof(FXHSEQFilter),
               new PropertyMetadata((d, e) => ((FXHSEQFilter)d).HF_ShelfSV_Value = (int)e.NewValue));
        /// <summary>
        /// Whatever value arrives, including 0, the setter zeroes the bell and low-shelf gain and
        /// draws with shelf set to true. The value's sign matters only later, in the gain and Q
        /// setters.
        /// </summary>
        public int HF_ShelfSV_Value
        {
            get { return (int)GetValue(HF_ShelfSV_Property); }
            set
            {
                SetValue(HF_ShelfSV_Property, value);
                HF_ShelfSV_value = value;

                eqd.eqdataHFMidBand.bell.gain = 0;
                eqd.eqdataHFMidBand.ls.gain = 0;

                bool shelf = true;
               

                eqd.CalcEQGraphicInd(
                eqd.eqdataHFMidBand,
                44100,
                20,
                20000,
                NUMBEROFPOINTS,
                0,
                4,
                shelf,
                array4);

                DrawPointArray(array4);
                NotifyUpdate("HF_ShelfSV_Value");

                // Same frequency-unit rule as the frequency setter, though this label carries
                // extra spacing and no Q.
                if (HF_FreqSV_value < 1000)
                    indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value) + " Hz   ";
                else
                    indicatorlabel.Content = string.Format("{0:0.0}", HF_GainSV_value) + " dB   " + string.Format("{0:0.0}", HF_FreqSV_value/1000) + " kHz   ";

                ValueString = indicatorlabel.Content.ToString();
            }
        }

        /// <summary>
        /// The callback writes m_SurfaceObj directly instead of going through the CLR setter, so
        /// bound values reach the click handler as well.
        /// </summary>
        public static readonly DependencyProperty HF_SurfaceObj_Property =
          DependencyProperty.Register("HF_SurfaceObjectSV_Value",
              typeof(Galritra.Objects.SurfaceObject), typeof(FXHSEQFilter),
              new PropertyMetadata((d, e) => ((FXHSEQFilter)d).m_SurfaceObj = (Galritra.Objects.SurfaceObject)e.NewValue));

        public Galritra.Objects.SurfaceObject HF_SurfaceObjectSV_Value
        {
            get { return (Galritra.Objects.SurfaceObject)GetValue(HF_SurfaceObj_Property); }
            set
            {
                SetValue(HF_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }
        }




        /// <summary>
        /// Set to Visible or Hidden by UpdateIndicator alongside ScreenCanvas, presumably for XAML
        /// elements bound to it.
        /// </summary>
        public static readonly DependencyProperty Hs_Vis_Property =
             DependencyProperty.Register("Hs_Vis", typeof(Visibility), typeof(FXHSEQFilter));
        public Visibility Hs_Vis
        {
            get { return (Visibility)GetValue(Hs_Vis_Property); }
            set { SetValue(Hs_Vis_Property, value); }
        }

        /// <summary>
        /// Plots array4, not the arr argument, as polyline points across a fixed drawing area.
        /// Points are spaced evenly in X, and Y grows downward as the value falls.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {

            float Height = 67;
            // Pixels per unit of array value: 67 / 18 * 0.95 is about 3.536.
            float dbMeteringDisplayRange = (float)(Height / 18 * 0.95);

            polyline.Points.Clear();
            
            // 323 / 360 gives about 0.897 pixels between neighbouring points.
            float gridinterval = (float)323 / NUMBEROFPOINTS;
            Point myPoint = new Point();
           
            
            for (int i = 0; i < NUMBEROFPOINTS; i++)
            {

                myPoint.X = 27f + i * gridinterval;
                // The baseline sits at 99. A value of 18 gives 63.65, truncated to 63, so Y is 36;
                // 0 gives 99; -18 truncates toward zero to -63, giving 162.
                double yValue = 32 + Height + -1 * ((int)(array4[i] * dbMeteringDisplayRange));
                myPoint.X = myPoint.X - 10;
                myPoint.Y = yValue;
               
                // After the shift of -10, X equals 17 + i * 0.897. Indices 0 to 11 fall below 27
                // and are dropped, so the curve starts at i = 12 (X about 27.8) and ends near
                // 339.1.
                if (myPoint.X >= 27)
                    polyline.Points.Add(myPoint);

            }

        }



        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscriber the call does
        /// nothing.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(fieldName));
            }
        }

      

        /// <summary>
        /// MouseDown Event handler
        /// </summary>
        private void OnMouseDownOffHSBand(object sender, MouseButtonEventArgs e)
        {
          
            // Sends the opposite state in the first byte: 0 when bypass is 1, and 1 otherwise; the
            // second byte stays 0. It requires m_SurfaceObj to be set, or the call throws.
            if (showindicator == true)
            {

                byte[] sv = new byte[2];
                sv[0] = 0;
                m_SurfaceObj.HardwareEvent(sv, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_HF);
            }
            else
            {

                byte[] sv = new byte[2];
                sv[0] = 1;
                m_SurfaceObj.HardwareEvent(sv, Galritra.Objects.BaseObject.HardwareEventIds.HardwareEQ_HF);
            
            
            }
           
        }

        /// <summary>
        /// Bypassed hides the ON label, ScreenCanvas and Hs_Vis. Otherwise it shows a red OFF label
        /// together with the canvas and Hs_Vis.
        /// </summary>
        private void UpdateIndicator()
        {
            if (showindicator == true)
            {
                OffOn.Foreground = Brushes.GreenYellow;
                OffOn.Content = "ON";
                OffOn.Visibility = Visibility.Hidden;
               
                Hs_Vis = Visibility.Hidden;
                ScreenCanvas.Visibility = Visibility.Hidden;
                
            }
            else if (showindicator == false)
            {
                // Only this branch touches the control's own Visibility, making the whole control
                // visible again.
                this.Visibility = Visibility.Visible;
                OffOn.Foreground = Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = Visibility.Visible;
               
                Hs_Vis = Visibility.Visible;
                ScreenCanvas.Visibility = Visibility.Visible;

                
            }
        }
    }
}
