using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using Microsoft.Surface;
using Microsoft.Surface.Presentation.Controls;
using LorroFen;
using MelriRa;
using System.Timers;

//*************************WARNING**********************************
// WARNING: Because of the way WPF constructs Elements, the Retain native fader on the Galritra units is
// NOT supported. Changes to any Hardware Control within this file will NOT be written to the Galritra
// unit hardware, only Software, so any value changes being that of the Hardware, set by the unit, will be lost when
// this control is loaded.
//******************************************************************

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for FxDelayControlLarge.xaml
    /// It is a View designed to provide the user with an example of Controls that can be usded
    /// in a customers own software to control the Galritra unit. This View can perform any of the
    /// functions required by the Delay FX unit. Click the help button on the main application console
    /// case to view details of how to use the Controller Library.
    /// </summary>
    public partial class FxDelayControlLarge : UserControl
    {
        /// <summary>
        /// These fields mirror the last value passed through each setter. They are not updated when
        /// a binding sets the dependency property directly.
        /// </summary>
        private float OutSV_value;
        private float pan_value;
        private float Factor_value;
        private float tempo_value;
        private float time_value;
        private float Feedback_value;
        /// <summary>
        /// These are sixteen display names in slider order, indexed by the whole part of
        /// FactorSV_Value.
        /// </summary>
        private static string[] DelayFactorNames = { "1/32", "1/16T", "1/16", "1/8T", "1/8", "1/4T", "1/4", "1/2", "1", "2", "3", "4", "5", "6", "7", "8" };

        private float DelayOutPosition = 0;
        private string DelayOutString = "0.0 dB";
        private float FactorPosition = 0;
        private string FactorString = "0.0 dB";
        private string tempoString = "0 BPM";
        private string timeString = "0 ms";
        private float FeedbackPosition = 0;
        private string FeedbackString = "Rate 0.0";
        private int taptempo = 0;
        private string NameString = "Delay Name";
        
        private LinearGradientBrush DelayRectBrush;
        private System.Windows.Media.Brush DelayOutColour;//color value when out of limits
        private System.Windows.Media.Brush FeedbackColour;
        private System.Windows.Media.Brush FactorColour;
        private System.Windows.Media.Brush TapTempoColour;

        //Values for binding DelayOut slider
        public static readonly DependencyProperty DelayOutPosition_Property =
            DependencyProperty.Register("DelayOutPosition_Value", typeof(float), typeof(FxDelayControlLarge));
        /// <summary>
        /// Bindings, styles and XAML write these properties through SetValue and skip the wrapper
        /// setters below. The derived text, position and colour are refreshed only when code
        /// assigns the CLR property.
        /// </summary>
        public static readonly DependencyProperty DelayOutSV_Property =
            DependencyProperty.Register("DelayOutSV_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty DelayOutString_Property =
            DependencyProperty.Register("DelayOutPosition_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty DelayOutColour_Property =
            DependencyProperty.Register("DelayOutPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxDelayControlLarge));

        //Values for binding DelayPan slider
        public static readonly DependencyProperty DelayPan_Property =
            DependencyProperty.Register("DelayPan_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty DelayPanString_Property =
            DependencyProperty.Register("DelayPan_String", typeof(string), typeof(FxDelayControlLarge));
        
        //Values for binding Factor slider
        public static readonly DependencyProperty FactorPosition_Property =
            DependencyProperty.Register("FactorPosition_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FactorSV_Property =
            DependencyProperty.Register("FactorSV_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FactorString_Property =
            DependencyProperty.Register("FactorPosition_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FactorColour_Property =
            DependencyProperty.Register("FactorPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxDelayControlLarge));

        //Values for binding Tempo slider
        public static readonly DependencyProperty TempoString_Property =
            DependencyProperty.Register("Tempo_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TempoSV_Property =
            DependencyProperty.Register("TempoSV_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TempoBar_Property =
            DependencyProperty.Register("Tempo_Bar", typeof(float), typeof(FxDelayControlLarge));

        //Values for binding Time slider
        public static readonly DependencyProperty TimeString_Property =
            DependencyProperty.Register("Time_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TimeSV_Property =
            DependencyProperty.Register("TimeSV_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TimeBarString_Property =
            DependencyProperty.Register("TimeBar_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TimeBar_Property =
            DependencyProperty.Register("TimeBar_Value", typeof(float), typeof(FxDelayControlLarge));
        
        //Values for binding Feedback slider
        public static readonly DependencyProperty FeedbackPosition_Property =
            DependencyProperty.Register("FeedbackPosition_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FeedbackSV_Property =
            DependencyProperty.Register("FeedbackSV_Value", typeof(float), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FeedbackString_Property =
            DependencyProperty.Register("FeedbackPosition_String", typeof(string), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty FeedbackColour_Property =
            DependencyProperty.Register("FeedbackPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxDelayControlLarge));

        //Values for binding display and control
        public static readonly DependencyProperty DelayName_Property =
            DependencyProperty.Register("DelayName_String", typeof(string), typeof(FxDelayControlLarge)); 
        
        //Values for binding host UI
        public static readonly DependencyProperty TapTempoColour_Property =
            DependencyProperty.Register("TapTempo_Colour", typeof(System.Windows.Media.Brush), typeof(FxDelayControlLarge));
        public static readonly DependencyProperty TapTempoValue_Property =
            DependencyProperty.Register("TapTempo_Value", typeof(int), typeof(FxDelayControlLarge));
        /// <summary>
        /// No metadata is given, so the property starts at 0, the default byte.
        /// </summary>
        public static readonly DependencyProperty Global_Delay_Property =
            DependencyProperty.Register("GlobalDelay_Value", typeof(byte), typeof(FxDelayControlLarge));
        
        public FxDelayControlLarge()//constructor 
        {
            InitializeComponent();
      
            // FindResource throws if no resource with this key can be reached from this control or
            // the application. The cast needs that resource to be a LinearGradientBrush.
            DelayRectBrush = (LinearGradientBrush)(this.FindResource("DelayColor"));
            // This sets only the field, not the dependency property. TapTempo_Colour reads null
            // until TapTempo_Value or TapTempo_Colour is assigned.
            TapTempoColour = System.Windows.Media.Brushes.White;
        }       

        public Brush TapTempo_Colour
        {
            get { return (Brush)GetValue(TapTempoColour_Property); }
            set { 
                SetValue(TapTempoColour_Property, value);
                TapTempoColour = value;
            }
        }
        public int TapTempo_Value
        {
            get { return (int)GetValue(TapTempoValue_Property); }
            set
            {
                SetValue(TapTempoValue_Property, value);
                taptempo = value;
                // Only 0 shows red. Any other value, negative ones included, shows white.
                if (taptempo == 0)
                {
                    // This goes through the TapTempo_Colour setter so the dependency property and
                    // the field stay in step.
                    TapTempo_Colour = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    TapTempo_Colour = System.Windows.Media.Brushes.White;
                }
            }
        }
        public float DelayOutPosition_Value
        {
            get { return (float)GetValue(DelayOutPosition_Property); }
            set
            {
                // The position setter stores whatever it is given with no range check. Callers go
                // through DelayOutSV_Value to get a mapped value.
                SetValue(DelayOutPosition_Property, value);   //Affects emphasis icon, not slider handle position...
                DelayOutPosition = value;
            }
        }
        public Byte GlobalDelay_Value
        {
            get { return (byte)GetValue(Global_Delay_Property); }
            set
            {
                SetValue(Global_Delay_Property, value);
                
            }
        }
        public string DelayOutPosition_String
        {
            get { return (string)GetValue(DelayOutString_Property); }
            set
            {
                SetValue(DelayOutString_Property, value);   //Affects emphasis icon, not slider handle position...
                DelayOutString = value;
            }
        }
        public Brush DelayOutPosition_Colour
        {
            get { return (Brush)GetValue(DelayOutColour_Property); }
            set
            {
                SetValue(DelayOutColour_Property, value);   //Affects emphasis icon, not slider handle position...
                DelayOutColour = value;
            }
        }
        public float DelayOutSV_Value
        {
            get { return (float)GetValue(DelayOutSV_Property); }
            set
            {
                // The dependency property keeps the raw dB value. The scaled slider position goes
                // to DelayOutPosition_Value.
                SetValue(DelayOutSV_Property, value);   //SVP slider position, range -80 to +10dB
                OutSV_value = value;
                // The format rounds to whole dB, so -12.6 shows "-13 dB ", with the trailing space
                // kept.
                DelayOutPosition_String = string.Format("{0:#0 dB} ", OutSV_value);  //Display correct text at bottom of control
                // The -80 to +10 dB range maps onto a slider track: -80 gives 0, 0 gives 184 and
                // +10 gives 207.
                DelayOutPosition_Value = (float)((OutSV_value + 80) * 2.3);             //From the SVP position,derive the slider position
            }
        }
        public float DelayPan_Value
        {
            get { return (float)GetValue(DelayPan_Property); }
            set
            {
                pan_value = value;
                // The text has one decimal and a trailing space, so -12.34 shows "-12.3 ".
                DelayPan_String = string.Format("{0:#0.0 }", pan_value);  //Display correct text at bottom of control
                // DelayPan is -45 to +45 degrees, display 0 to 200
                value = (value + 45) * (float)2.2;
                SetValue(DelayPan_Property, value);   //SVP slider position, range -45 to +45dB
            }
        }
        public string DelayPan_String
        {
            get { return (string)GetValue(DelayPanString_Property); }
            set
            {
                SetValue(DelayPanString_Property, value);
            }
        }
        public float FeedbackPosition_Value
        {
            get { return (float)GetValue(FeedbackPosition_Property); }
            set
            {
                SetValue(FeedbackPosition_Property, value);   //Affects emphasis icon, not slider handle position...
                FeedbackPosition = value;
            }
        }
        public string FeedbackPosition_String
        {
            get { return (string)GetValue(FeedbackString_Property); }
            set
            {
                SetValue(FeedbackString_Property, value);   //Affects emphasis icon, not slider handle position...
                FeedbackString = value;
            }
        }
        public Brush FeedbackPosition_Colour
        {
            get { return (Brush)GetValue(FeedbackColour_Property); }
            set
            {
                SetValue(FeedbackColour_Property, value);   //Affects emphasis icon, not slider handle position...
                FeedbackColour = value;
            }
        }
        public float FeedbackSV_Value
        {
            get { return (float)GetValue(FeedbackSV_Property); }
            set
            {
                SetValue(FeedbackSV_Property, value);   //SVP slider position, range 0 to 99
                Feedback_value = value;
                // Feedback text is rounded to a whole number, so 49.5 shows "50 ".
                FeedbackPosition_String = string.Format("{0:#0} ", Feedback_value);  //Display correct text at bottom of control
                // The 0 to 99 feedback range maps as 0 gives 0, 50 gives 112.5 and 99 gives
                // 222.75.
                FeedbackPosition_Value = (float)(Feedback_value * 2.25);             //From the SVP position,derive the slider position
            }
        }
        public float FactorPosition_Value
        {
            get { return (float)GetValue(FactorPosition_Property); }
            set
            {
                SetValue(FactorPosition_Property, value);   //Affects emphasis icon, not slider handle position...
                FactorPosition = value;
            }
        }
        public string FactorPosition_String
        {
            get { return (string)GetValue(FactorString_Property); }
            set
            {
                SetValue(FactorString_Property, value);   //Affects emphasis icon, not slider handle position...
                FactorString = value;
            }
        }
        public Brush FactorPosition_Colour
        {
            get { return (Brush)GetValue(FactorColour_Property); }
            set
            {
                SetValue(FactorColour_Property, value);   //Affects emphasis icon, not slider handle position...
                FactorColour = value;
            }
        }
        public float FactorSV_Value
        {
            get { return (float)GetValue(FactorSV_Property); }
            set
            {
                // The dependency property is set before the lookup, so it holds even a value the
                // name table rejects.
                SetValue(FactorSV_Property, value);   //SVP slider position, discrete values and text in array
                Factor_value = value;
                // The value must lie from 0 to 15, the indices of DelayFactorNames. The cast
                // truncates, so 2.9 shows "1/16". A negative value or one of 16 or more throws
                // IndexOutOfRangeException, and the throw comes after the dependency property has
                // already been set.
                FactorPosition_String = DelayFactorNames[(int)Factor_value];     //Display correct text at bottom of control
                // Each factor step moves the slider 13.5, so index 15 ("8") gives 202.5.
                FactorPosition_Value = (float)(Factor_value * 13.5);             //From the SVP position,derive the slider position
            }
        }
        public string Tempo_String
        {
            get { return (string)GetValue(TempoString_Property); }
            set
            {
                SetValue(TempoString_Property, value);   //Affects the display, not the slider handle position...
                tempoString = value;
            }
        }
        public float TempoSV_Value
        {
            get { return (float)GetValue(TempoSV_Property); }
            set
            {
                SetValue(TempoSV_Property, value);   //SVP slider position 40 to 250 or 292 BPM...(ish)
                tempo_value = value;
                // Tempo text is rounded to a whole number, so 119.6 shows "120 BPM".
                Tempo_String = string.Format("{0:#0 BPM}", tempo_value);    //Display correct text at bottom of control
                //Tempo_Bar should be between 40 and 250
                Tempo_Bar = (float)((tempo_value - 40) * 1.4) + 40;       
            }
        }

        public float Tempo_Bar
        {
            get { return (float)GetValue(TempoBar_Property); }
            set
            {
                SetValue(TempoBar_Property, value);
            }
        }
        public string Time_String
        {
            get { return (string)GetValue(TimeString_Property); }
            set
            {
                SetValue(TimeString_Property, value);   //Update the string text
                timeString = value;
            }
        }
        public float TimeSV_Value
        {
            get { return (float)GetValue(TimeSV_Property); }
            set
            {
                SetValue(TimeSV_Property, value);
                time_value = value;
                // The split is on the unrounded value, so 999.6 still takes this branch and shows
                // "1000 mS".
                if (time_value < 1000)
                {
                    Time_String = string.Format("{0:#0 mS}", time_value);
                    TimeBar_String = "mS";
                }
                else
                {
                    // Seconds are shown with two decimals, so 1500 gives "1.50 S".
                    Time_String = string.Format("{0:#0.00 S}", time_value / 1000);
                    TimeBar_String = "S";
                }
                // The bar has a fixed offset of 40 and 0.14 per ms: 0 gives 40, 1000 gives 180 and
                // 2000 gives 320.
                TimeBar_Value = (float)(time_value * 0.14) + 40;
            }
        }
        public float TimeBar_Value
        {
            get { return (float)GetValue(TimeBar_Property); }
            set
            {
                SetValue(TimeBar_Property, value);
            }
        }
        public string TimeBar_String
        {
            get { return (string)GetValue(TimeBarString_Property); }
            set
            {
                SetValue(TimeBarString_Property, value);
            }
        }
        public string DelayName_String
        {
            get { return (string)GetValue(DelayName_Property); }
            set
            {
                // The name is stored as given. A null clears the bound display.
                SetValue(DelayName_Property, value);  //Set the display to this string
                NameString = value;
            }
        }

    }
}
