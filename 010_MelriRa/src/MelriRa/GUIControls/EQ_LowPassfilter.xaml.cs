/*
 * Displays one low-pass stage of an equalizer as a WPF user control, with a response curve, a
 * cutoff label, an ON/OFF indicator and a bypass overlay, and forwards clicks to a hardware
 * surface object. Dependency properties drive it: each CLR setter stores the value with SetValue,
 * keeps a copy in a private field and updates the visuals at once. A frequency change writes the
 * cutoff into the shared EQDATA_Class instance, has it compute a response into array5 and plots
 * that array onto the polyline. The bypass value sets the ON/OFF look through showindicator and
 * UpdateIndicator. The surface object must be assigned before either mouse handler fires, since
 * both call HardwareEvent on it.
 */
namespace MelriRa.GUIControls
{
    using System;
    using System.Runtime;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Resources;
    using System.ComponentModel.Design;
    using System.Windows.Input;
    using System.Resources;
    using System.Windows.Documents.Serialization;
    using System.Security; 

    using Galritra.Objects;

    public partial class EQ_LowPassFilter : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Registered under the name "EQ_GENERAL_BYPASSV_Value", which matches the CLR property
        /// below; XAML and bindings find the property by that string, so the two must be renamed
        /// together.
        /// </summary>
        public static readonly DependencyProperty EQ_GENERAL_BYPASSV_Property = DependencyProperty.Register("EQ_GENERAL_BYPASSV_Value", typeof(int), typeof(EQ_LowPassFilter));

        #region DependencyProperties

        #region Dependency Property EQ_GENERAL_BYPASSV
        /// <summary>A property that references the "Bypass" SurfaceVariable.</summary>
        /// 
        [Category("Common Properties")]
        public int EQ_GENERAL_BYPASSV_Value
        {
            get { return (int)GetValue(EQ_GENERAL_BYPASSV_Property); }
            // Any value above zero shows ByPassCanvas; zero or a negative value hides it, and
            // Hidden keeps its layout space. These side effects, like those of the other setters
            // here, run only when the value is assigned through this CLR property; a change
            // written straight through SetValue updates the stored value without touching the
            // canvas.
            set
            {
                SetValue(EQ_GENERAL_BYPASSV_Property, value);
                eQ_GENERAL_BYPASSV_Value = value;
                if (eQ_GENERAL_BYPASSV_Value > 0) ByPassCanvas.Visibility = System.Windows.Visibility.Visible;
               
                else
                {
                    ByPassCanvas.Visibility = System.Windows.Visibility.Hidden;
                    
                }
            }
        }
        #endregion

        #region Dependency Property ValueString
        /// <summary>String formatted exactly as would be displayed
        /// in the control. Easy method for bindings to read.</summary>
        public string ValueString { get; set; }
        #endregion

        #region Dependency Property LPF_ByPassSV
        /// <summary>A property that references the surfaceVariable that is observed for the LPF ByPass.</summary>
        public static readonly DependencyProperty LPF_ByPassSV_Property =DependencyProperty.Register("LPF_ByPassSV_Value", typeof(int), typeof(EQ_LowPassFilter));

        /// <summary>
        /// Only the value 1 turns the indicator on; 0, 2 or any other number gives the OFF look.
        /// </summary>
        [Category("Common Properties")]
        public int LPF_ByPassSV_Value
        {
            get { return (int)GetValue(LPF_ByPassSV_Property); }
            set
            {
                SetValue(LPF_ByPassSV_Property, value);
                NotifyUpdate("LPF_ByPassSV_Value");
                LPF_ByPassSV_value = value;
                if (LPF_ByPassSV_value == 1) showindicator = true;
                else showindicator = false;
                UpdateIndicator();
                // UpdateIndicator does not touch indicatorlabel, so ValueString here copies
                // whatever text the last frequency update left in the label.
                ValueString = indicatorlabel.Content.ToString();
            }
        }

        #endregion
    
        #region Dependency Property LPF_FrequencySV
        /// <summary>A property that references the surfaceVariable that is observed for the LPF Frequency.</summary>
        public static readonly DependencyProperty LPF_FreqSV_Property =DependencyProperty.Register("LPF_FreqSV_Value", typeof(float), typeof(EQ_LowPassFilter));

        /// <summary>
        /// The cutoff goes into eqdataLP first because that structure is what CalcEQGraphicInd
        /// receives; array5 is then handed to it and plotted, and the label is rewritten last.
        /// </summary>
        [Category("Common Properties")]
        public float LPF_FreqSV_Value
        {
            get { return (float)GetValue(LPF_FreqSV_Property); }
            set
            {
                
                SetValue(LPF_FreqSV_Property, value);
                NotifyUpdate("LPF_FreqSV_Value");
                LPF_FreqSV_value = value;
                eqd.eqdataLP.hc.freq = LPF_FreqSV_value;
                // Passes 44.1 × 1000 = 44100, the 20 to 20000 span, NUMBEROFPOINTS and array5; the
                // same array is drawn on the next line.
                eqd.CalcEQGraphicInd(eqd.eqdataLP, 44.1f * 1000, 20, 20000, NUMBEROFPOINTS, 0, 5, false, array5);
                DrawPointArray(array5);
                float frequency = LPF_FreqSV_value;
                string freqstring = frequency.ToString();
                // Below 1000 the value is shown in Hz, otherwise divided by 1000 and shown in kHz,
                // both with two decimals and the separator of BaseObject.CultureNumberFormat: 850
                // gives "850.00 Hz", 2500 gives "2.50 kHz".
                if (LPF_FreqSV_value < 1000) indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LPF_FreqSV_value) + " Hz";
                else indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.00}", LPF_FreqSV_value/1000) + " kHz";
                ValueString = indicatorlabel.Content.ToString();
            }
        }
        #endregion


        #region Dependency Property LPF_SurfaceObj
        /// <summary>Object reference to the SurfaceObject required for HardwareEvent</summary> 
        public static readonly DependencyProperty LPF_SurfaceObj_Property =DependencyProperty.Register("LPF_SurfaceObjectSV_Value", typeof(Galritra.Objects.SurfaceObject), typeof(EQ_LowPassFilter));

        /// <summary>
        /// Holds the object whose HardwareEvent the mouse handlers call; until this is assigned,
        /// m_SurfaceObj is null and a click would throw NullReferenceException.
        /// </summary>
        [Category("Common Properties")]
        public Galritra.Objects.SurfaceObject LPF_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(LPF_SurfaceObj_Property); }
            set
            {
                SetValue(LPF_SurfaceObj_Property, value);
                m_SurfaceObj = value;
            }

        }
        #endregion
        #endregion
   
        private bool showindicator = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sizes both eqd and array5 in the constructor; DrawPointArray loops up to this count over
        /// array5, so raising it after construction would index past the end of the array.
        /// </summary>
        public int NUMBEROFPOINTS = 360;

        /// <summary>
        /// Private copies of the last values assigned through the CLR setters; the drawing and
        /// indicator code reads these rather than GetValue.
        /// </summary>
        private int eQ_GENERAL_BYPASSV_Value;

        private int LPF_ByPassSV_value;
        private float LPF_FreqSV_value;

        private Galritra.Objects.SurfaceObject m_SurfaceObj;

        /// <summary>
        /// Buffer of NUMBEROFPOINTS values that the frequency setter passes to CalcEQGraphicInd and
        /// that DrawPointArray plots from index 110 onward.
        /// </summary>
        public float[] array5;

        public EQDATA_Class eqd;


        public EQ_LowPassFilter()
        {
            this.InitializeComponent();
            // The initializer of NUMBEROFPOINTS has already run before the constructor body, so
            // eqd and array5 are both sized for 360 points.
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
            array5 = new float[NUMBEROFPOINTS];
            eqd.eqdataLP = new EQDATA_Class.EQ_DATA();
            eqd.eqdataLP.numlc = 1;                      //low cut pass
            eqd.eqdataLP.hc.bypass = 0;                  //bypass filter switch (0 or 1) 
            eqd.eqdataLP.hc.slope = 4;                   //transient filter steepness 0,1,2,3 for 6,12,18 and 24 dB/Oct .
            eqd.eqdataLP.hc.type = 0;                    //filter type (Bessel,Butterworth,Chebychev,Linkwitz)
            // No metadata was registered for LPF_FreqSV_Property, so this reads the float default,
            // 0, until a frequency is assigned.
            eqd.eqdataLP.hc.freq = LPF_FreqSV_Value;     //3dB cutoff frequency in Hz
            eqd.eqdataLP.hc.freqMin = 10;                //minimum frequency for x axis
            eqd.eqdataLP.hc.freqMax = 20000;             //maximum frequency for x axis
            eqd.eqdataLP.hc.boValidFreqInit = false;    //to determine if an initial (partial) response calc can be made with this filter 
        }


        #region informs that a value has changed or not to be called from the references
        /// <summary>
        /// Called only from the LPF_ByPassSV_Value and LPF_FreqSV_Value setters; the other setters
        /// change their values without notifying listeners.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
        #endregion
        #region calculates parameters for drawing curve
        /// <summary>
        /// Draws an approximate curve straight from a frequency rather than from array5, namely a
        /// lagging line plus a dashed vertical marker, and then writes the kHz label with one
        /// decimal.
        /// </summary>
        public void DrawEQ_LPFGraph(float freqval)
        {
            Point point = new Point();
            Point point2 = new Point();
            double koeffa = 0.018;
            double x = point.X;
            double y = point.Y;
            double xi;
            double yi;
            polyline.Points.Clear();
            polylinevertid.Points.Clear();
            // Frequencies under 1180 are raised to 1180, which fixes the left-most position of the
            // curve and the marker.
            if (freqval < 1180) freqval = 1180;
            double conv = freqval * 200 / 20000;

            point.X = 37;
            point.Y = 95;
            polyline.Points.Add(point);
            // y follows i with a lag, each step moving it 0.018 of the way toward i, so at i = 1 y
            // is 0.018 and the plotted Y is 1.5 × 0.018 + 95 ≈ 95.03. The shift 81 × freqval /
            // 19000 + 93 moves the whole curve with the frequency: about 98.0 at 1180 and 174 at
            // 19000.
            for (int i = 0; i <= 200; i++)
            {
                point.X = i;
                xi = point.X;
                point.Y = y + koeffa * (xi - y);
                yi = point.Y;
                point.X = point.X + 81 * freqval / 19000 + 93;
                y = yi;
                point.Y = (1.5 * point.Y) + 95;               

                // The loop ends at the first point that reaches Y 165 or X 208. At 1180 Hz the Y
                // limit ends it at i = 91 (y ≈ 46.9); at 19000 Hz the X limit ends it at i = 34.
                if ((point.Y < 165) && (point.X < 208)) polyline.Points.Add(point);
               
                else
                {                   
                    break;
                }
            }
            
            // The marker X is 129 + 81 × freqval / 19000, about 134 at 1180 Hz; it is drawn only
            // while below 215, that is up to about 20172 Hz.
            point2.X = 34 + 81 * freqval / 19000 + 95;
            point2.Y = 165;
            if (point2.X < 215)
            {
                // At exactly 20000 the marker (X ≈ 214.3) drops from the last point of the curve
                // down to Y 165, instead of spanning Y 165 to 111 at the marker position.
                if (freqval != 20000)
                {
                    polylinevertid.Points.Add(point2); //dashed line at frequency point
                    point2.X = 34 + 81 * freqval / 19000 + 95;
                    point2.Y = 111;

                    polylinevertid.Points.Add(point2);
                }
                else
                {
                    point2.X = point.X;
                    point2.Y = point.Y;
                    polylinevertid.Points.Add(point2);

                    point2.X = point2.X;
                    point2.Y = 165;
                    polylinevertid.Points.Add(point2);
                }
            }

            float num = freqval / 1000;

            string s = num.ToString();
            // For 1180 this gives "1.2 kHz", replacing whatever text the frequency setter put in
            // indicatorlabel.
            indicatorlabel.Content = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:0.0}", num) + " kHz";          
        }
#endregion
#region draws the point array
        /// <summary>
        /// Plots array5 entries from index 110 up to NUMBEROFPOINTS − 1 at X positions 0 to 249,
        /// keeping only X from 37 to 208, which is indices 147 to 318.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {
         float y1 = 67;
         polyline.Points.Clear();
         // conv = 67 / 36 ≈ 1.861, so Y = 97 − trunc(value × 1.861). A value of 0 lands at 97 and
         // −36 at 164, while positive values rise above 97 with no upper clip.
         float conv = y1 / 36;
         Point p = new Point();           
         
            for (int k = 110; k < NUMBEROFPOINTS; k++)
            {
                p.X = k - 110;
                double yy = 30 + y1 + -1 * (int)(array5[k] * conv);

                p.Y = yy;
                
            // Out-of-range points are skipped rather than ending the loop, so the curve resumes if
            // later values come back inside the box.
            if ((p.Y <= 165) && (p.X <= 208))
            {
                if (p.X >= 37) polyline.Points.Add(p);
            }          
            }
        }
        #endregion
        #region mouse handlers
        private void OnMouseDoubleClickShowIndictorLPF(object sender, MouseButtonEventArgs e)
        {
            
        }
        /// <summary>
        /// This handler and the mouse-up handler send the same two-byte payload, first byte 1 and
        /// second byte 0, under the HardwareEQ_LPF id.
        /// </summary>
        private void OnMouseDownOffLowPassfiler(object sender, MouseButtonEventArgs e)
        {
            byte[] eventData = new byte[2];
            eventData[0] = 1;                                           //button 1
            m_SurfaceObj.HardwareEvent(eventData, BaseObject.HardwareEventIds.HardwareEQ_LPF);
        }
        private void OnMouseUpShowIndicator(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps the mouse-up from bubbling to parent elements.
            e.Handled = true;

            byte[] eventData = new byte[2];
            eventData[0] = 1;                                           //button 1
            m_SurfaceObj.HardwareEvent(eventData, BaseObject.HardwareEventIds.HardwareEQ_LPF);      
        }
#endregion
        #region update indications
        /// <summary>
        /// ON hides both OffOn and ScreenCanvas, leaving the label yellow; OFF shows ScreenCanvas
        /// and the red "OFF" text and turns the label red.
        /// </summary>
        private void UpdateIndicator()
        {
            if (showindicator)
            {
                OffOn.Foreground = Brushes.GreenYellow;
                labelEQLPF.Foreground = Brushes.Yellow;
                OffOn.Content = "ON";
                OffOn.Visibility = System.Windows.Visibility.Hidden;
                ScreenCanvas.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (!showindicator)
            {
                ScreenCanvas.Visibility = System.Windows.Visibility.Visible;
                labelEQLPF.Foreground = Brushes.Red;
                OffOn.Foreground = Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = System.Windows.Visibility.Visible;
            }
        }
#endregion
    }
}
