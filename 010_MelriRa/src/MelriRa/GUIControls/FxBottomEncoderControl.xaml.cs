/*
 * Turns four dB values (level, mod, delay, reverb) into a bar position, a text label and a brush
 * each, and rescales two further values. Code sets a channel's SV value in dB. Its setter formats
 * the label, maps the dB to a position, picks a brush and writes each result into a dependency
 * property for the XAML to bind to. The constructor must run first, because it loads the gradient
 * brushes from resources that every setter reads. The wet/dry and pan properties skip the dB logic
 * and store a linear rescale of their input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LorroFen;
using Microsoft.Expression.Drawing;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for FxBottomEncoderControl.xaml
    /// </summary>
    public partial class FxBottomEncoderControl : UserControl
    {
        #region  declarations

        /// <summary>
        /// Looks up five gradient brushes by resource key; FindResource throws if a key cannot be
        /// found. The four channel colour fields are assigned references, not copies, so a change
        /// made through ModColour shows up in LevelRectBrushTip2 as well.
        /// </summary>
        public FxBottomEncoderControl()
        {
            // Runs before the lookups so that resources declared in this control's XAML are loaded
            // when FindResource searches for them.
            InitializeComponent();
            LevelRectBrush = (LinearGradientBrush)this.FindResource("LevelColor");
            LevelRectBrushTip = (LinearGradientBrush)this.FindResource("LevelRedColor");
            LevelRectBrushTip2 = (LinearGradientBrush)this.FindResource("ModRedColor");
            LevelRectBrushTip3 = (LinearGradientBrush)this.FindResource("DelRedColor");
            LevelRectBrushTip4 = (LinearGradientBrush)this.FindResource("RevRedColor");

            LevelColour = LevelRectBrushTip;
            ModColour = LevelRectBrushTip2;
            DelayColour = LevelRectBrushTip3;
            ReverbColour = LevelRectBrushTip4;

        }



        #region Level

        /// <summary>
        /// Holds the last value passed to the setter. The property getter reads the dependency
        /// property instead, not this field.
        /// </summary>
        float LevelSV_value;

        /// <summary>
        /// One base brush shared by all four channels for any value at or below 0 dB.
        /// </summary>
        private LinearGradientBrush LevelRectBrush;
        private LinearGradientBrush LevelRectBrushTip;
        private LinearGradientBrush LevelRectBrushTip2;
        private LinearGradientBrush LevelRectBrushTip3;
        private LinearGradientBrush LevelRectBrushTip4;
        /// <summary>
        /// Points at the same brush object as LevelRectBrushTip; the setter edits its first
        /// gradient stop in place.
        /// </summary>
        private LinearGradientBrush LevelColour;
        private LinearGradientBrush ModColour;
        private LinearGradientBrush DelayColour;
        private LinearGradientBrush ReverbColour;
        float LevelBarPosition = 0;
        string LevelbarString = "0.0 dB";

        public float LevelBarPosition_Value
        {
            get { return (float)GetValue(LevelBarPosition_Property); }
            // Only this CLR setter updates the field. A binding or animation that writes the
            // dependency property directly does not pass through it.
            set { SetValue(LevelBarPosition_Property, value); LevelBarPosition = value; }
        }

        public static readonly DependencyProperty LevelBarPosition_Property =
        DependencyProperty.Register("LevelBarPosition_Value", typeof(float), typeof(FxBottomEncoderControl));

        /// <summary>
        /// Maps dB to a bar position in two linear pieces that meet at 69 for 0 dB. The mapping
        /// runs only when code calls this setter, because WPF writes LevelSV_Property directly and
        /// skips it.
        /// </summary>
        public float LevelSV_Value
        {
            get { return (float)GetValue(LevelSV_Property); }
            // Example: 6 gives "6.0 dB" and -12.5 gives "-12.5 dB". The "#0.0" format keeps one
            // digit before the point, so 0.5 shows as "0.5 dB".
            set { SetValue(LevelSV_Property, value); LevelSV_value = value; LevelBarPosition_String = string.Format("{0:#0.0 dB}", LevelSV_value);
                // Exactly 0 takes this branch, so 0 dB is drawn with the base brush rather than
                // the tip brush.
                if (LevelSV_value <= 0)
                {
                    // -80 maps to 0 and 0 maps to 0.8625 × 80 = 69. The input is not clamped, so
                    // -90 gives -8.625.
                    LevelBarPosition_Value = (LevelSV_value + 80) * (float).8625;
                    LevelBarPosition_Colour = LevelRectBrush;
                }
                else
                {
                    // Each dB above zero adds 3.3, so +6 gives 69 + 19.8 = 88.8.
                    float LevelSV_valuecolour = LevelSV_value * (float)3.3;
                    LevelBarPosition_Value = (float)(69f + LevelSV_valuecolour);
                    // Moves the first gradient stop in proportion to the dB; +6 gives 0.3384, and
                    // the offset passes 1.0 at about +17.7 dB. This edits the brush object fetched
                    // from resources.
                    LevelColour.GradientStops[0].Offset = LevelSV_value * (float).0564;
                    LevelBarPosition_Colour = LevelColour;
                }
            }
        }
        /// <summary>
        /// Registered without metadata, so the default is 0 and there is no change callback; only
        /// the CLR setter does the mapping.
        /// </summary>
        public static readonly DependencyProperty LevelSV_Property =
        DependencyProperty.Register("LevelSV_Value", typeof(float), typeof(FxBottomEncoderControl));


        public string LevelBarPosition_String
        {
            get { return (string)GetValue(LevelBarString_Property); }
            set { SetValue(LevelBarString_Property, value); LevelbarString = value; }
        }



        public static readonly DependencyProperty LevelBarString_Property =
        DependencyProperty.Register("LevelBarPosition_String", typeof(string), typeof(FxBottomEncoderControl));

        /// <summary>
        /// Holds either the shared LevelRectBrush or LevelColour, depending on the sign of the last
        /// LevelSV_Value written through its setter.
        /// </summary>
        public System.Windows.Media.Brush LevelBarPosition_Colour
        {
            get { return (System.Windows.Media.Brush)GetValue(LevelBarColour_Property); }
            set { SetValue(LevelBarColour_Property, value); }
        }



        /// <summary>
        /// No metadata, so the default is null until the first SV value is set from code.
        /// </summary>
        public static readonly DependencyProperty LevelBarColour_Property =
        DependencyProperty.Register("LevelBarPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxBottomEncoderControl));
        #endregion
        #region Mod
        /// <summary>
        /// Last value passed through the ModSV_Value setter.
        /// </summary>
        float ModSV_value;
        float ModBarPosition = 0;
        string ModbarString = "0.0 dB";
        public float ModBarPosition_Value
        {
            get { return (float)GetValue(ModBarPosition_Property); }
            set { SetValue(ModBarPosition_Property, value); ModBarPosition = value; }
        }

        public static readonly DependencyProperty ModBarPosition_Property =
        DependencyProperty.Register("ModBarPosition_Value", typeof(float), typeof(FxBottomEncoderControl));

       

        public string ModBarPosition_String
        {
            get { return (string)GetValue(ModBarString_Property); }
            set { SetValue(ModBarString_Property, value); ModbarString = value; }
        }



        public static readonly DependencyProperty ModBarString_Property =
        DependencyProperty.Register("ModBarPosition_String", typeof(string), typeof(FxBottomEncoderControl));

        public System.Windows.Media.Brush ModBarPosition_Colour
        {
            get { return (System.Windows.Media.Brush)GetValue(ModBarColour_Property); }
            set { SetValue(ModBarColour_Property, value); }
        }



        public static readonly DependencyProperty ModBarColour_Property =
        DependencyProperty.Register("ModBarPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxBottomEncoderControl));


        /// <summary>
        /// Same two-piece mapping and label format as LevelSV_Value, with ModColour as the brush
        /// above 0 dB. For example, -40 gives (40 × 0.8625) = 34.5.
        /// </summary>
        public float ModSV_Value
        {
            get { return (float)GetValue(ModSV_Property); }
            set
            {
                SetValue(ModSV_Property, value); ModSV_value = value; ModBarPosition_String = string.Format("{0:#0.0 dB}", ModSV_value);
                // Zero and below share the base brush with the other three channels.
                if (ModSV_value <= 0)
                {
                    ModBarPosition_Value = (ModSV_value + 80) * (float).8625;
                    ModBarPosition_Colour = LevelRectBrush;
                }
                else
                {
                    float ModSV_valuecolour = ModSV_value * (float)3.3;
                    ModBarPosition_Value = (float)(69f + ModSV_valuecolour);
                    // The offset is written into the ModRedColor resource brush, because ModColour
                    // refers to that same object.
                    ModColour.GradientStops[0].Offset = ModSV_value * (float).0564;
                    ModBarPosition_Colour = ModColour;
                }
            }
        }
        /// <summary>
        /// Written directly by bindings without running the dB mapping in the setter.
        /// </summary>
        public static readonly DependencyProperty ModSV_Property =
        DependencyProperty.Register("ModSV_Value", typeof(float), typeof(FxBottomEncoderControl));

        #endregion
        #region Delay
        /// <summary>
        /// Last value passed through the DelaySV_Value setter.
        /// </summary>
        float DelaySV_value;
        float DelayBarPosition = 0;
        string DelaybarString = "0.0 dB";
        public float DelayBarPosition_Value
        {
            get { return (float)GetValue(DelayBarPosition_Property); }
            set { SetValue(DelayBarPosition_Property, value); DelayBarPosition = value; }
        }

        public static readonly DependencyProperty DelayBarPosition_Property =
        DependencyProperty.Register("DelayBarPosition_Value", typeof(float), typeof(FxBottomEncoderControl));

        

        public string DelayBarPosition_String
        {
            get { return (string)GetValue(DelayBarString_Property); }
            set { SetValue(DelayBarString_Property, value); DelaybarString = value; }
        }

        public static readonly DependencyProperty DelayBarString_Property =
        DependencyProperty.Register("DelayBarPosition_String", typeof(string), typeof(FxBottomEncoderControl));

        public System.Windows.Media.Brush DelayBarPosition_Colour
        {
            get { return (System.Windows.Media.Brush)GetValue(DelayBarColour_Property); }
            set { SetValue(DelayBarColour_Property, value); }
        }

        public static readonly DependencyProperty DelayBarColour_Property =
        DependencyProperty.Register("DelayBarPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxBottomEncoderControl));


        /// <summary>
        /// Same mapping as LevelSV_Value, with DelayColour above 0 dB. For example, +3 gives 69 +
        /// 9.9 = 78.9 and a gradient offset of 0.1692.
        /// </summary>
        public float DelaySV_Value
        {
            get { return (float)GetValue(DelaySV_Property); }
            set
            {
                SetValue(DelaySV_Property, value); DelaySV_value = value; DelayBarPosition_String = string.Format("{0:#0.0 dB}", DelaySV_value);
                if (DelaySV_value <= 0)
                {
                    DelayBarPosition_Value = (DelaySV_value + 80) * (float).8625;
                    DelayBarPosition_Colour = LevelRectBrush;
                }
                else
                {
                    float DelaySV_valuecolour = DelaySV_value * (float)3.3;
                    DelayBarPosition_Value = (float)(69f + DelaySV_valuecolour);
                    // The offset is written into the DelRedColor resource brush held by
                    // DelayColour.
                    DelayColour.GradientStops[0].Offset = DelaySV_value * (float).0564;
                    DelayBarPosition_Colour = DelayColour;
                }
            }
        }
        public static readonly DependencyProperty DelaySV_Property =
        DependencyProperty.Register("DelaySV_Value", typeof(float), typeof(FxBottomEncoderControl));
        #endregion
        #region Reverb
        /// <summary>
        /// Last value passed through the ReverbSV_Value setter.
        /// </summary>
        float ReverbSV_value;
        float ReverbBarPosition = 0;
        string ReverbbarString = "0.0 dB";
        public float ReverbBarPosition_Value
        {
            get { return (float)GetValue(ReverbBarPosition_Property); }
            set { SetValue(ReverbBarPosition_Property, value); ReverbBarPosition = value; }
        }

        public static readonly DependencyProperty ReverbBarPosition_Property =
        DependencyProperty.Register("ReverbBarPosition_Value", typeof(float), typeof(FxBottomEncoderControl));

  

        public string ReverbBarPosition_String
        {
            get { return (string)GetValue(ReverbBarString_Property); }
            set { SetValue(ReverbBarString_Property, value); ReverbbarString = value; }
        }

        public static readonly DependencyProperty ReverbBarString_Property =
        DependencyProperty.Register("ReverbBarPosition_String", typeof(string), typeof(FxBottomEncoderControl));

        public System.Windows.Media.Brush ReverbBarPosition_Colour
        {
            get { return (System.Windows.Media.Brush)GetValue(ReverbBarColour_Property); }
            set { SetValue(ReverbBarColour_Property, value); }
        }

        public static readonly DependencyProperty ReverbBarColour_Property =
        DependencyProperty.Register("ReverbBarPosition_Colour", typeof(System.Windows.Media.Brush), typeof(FxBottomEncoderControl));


        /// <summary>
        /// Same mapping as LevelSV_Value, with ReverbColour above 0 dB. For example, -80 gives
        /// position 0 and the label "-80.0 dB".
        /// </summary>
        public float ReverbSV_Value
        {
            get { return (float)GetValue(ReverbSV_Property); }
            set
            {
                SetValue(ReverbSV_Property, value); ReverbSV_value = value; ReverbBarPosition_String = string.Format("{0:#0.0 dB}", ReverbSV_value);
                if (ReverbSV_value <= 0)
                {
                    ReverbBarPosition_Value = (ReverbSV_value + 80) * (float).8625;
                    ReverbBarPosition_Colour = LevelRectBrush;
                }
                else
                {
                    float ReverbSV_valuecolour = ReverbSV_value * (float)3.3;
                    ReverbBarPosition_Value = (float)(69f + ReverbSV_valuecolour);
                    // The offset is written into the RevRedColor resource brush held by
                    // ReverbColour.
                    ReverbColour.GradientStops[0].Offset = ReverbSV_value * (float).0564;
                    ReverbBarPosition_Colour = ReverbColour;
                }
            }
        }
        public static readonly DependencyProperty ReverbSV_Property =
        DependencyProperty.Register("ReverbSV_Value", typeof(float), typeof(FxBottomEncoderControl));
        #endregion
        #region WetDry
        /// <summary>
        /// Scratch holder for the rescaled wet/dry value; the dependency property keeps the result.
        /// </summary>
        float wetdryvalue;
        /// <summary>
        /// The getter returns the rescaled value, not the number passed in, so reading back after a
        /// set gives a different value.
        /// </summary>
        public float WetDryPosition_Value
        {
            get { return (float)GetValue(WetDryBarPosition_Property); }
            // Stores (input + 45) × 1.05. For example, -45 gives 0, 0 gives 47.25 and 45 gives
            // 94.5.
            set { wetdryvalue = value; wetdryvalue = (float)((wetdryvalue + 45) * 1.05); SetValue(WetDryBarPosition_Property, wetdryvalue); }
        }

        public static readonly DependencyProperty WetDryBarPosition_Property =
        DependencyProperty.Register("WetDryPosition_Value", typeof(float), typeof(FxBottomEncoderControl));
        #endregion

        #region FXPan
        float panvalue;
        /// <summary>
        /// Works like WetDryPosition_Value: the getter returns the rescaled value rather than the
        /// raw input.
        /// </summary>
        public float FXPanPosition_Value
        {
            get { return (float)GetValue(FXPanBarPosition_Property); }
            // Applies the same (input + 45) × 1.05 rescale, so 0 gives 47.25 and 45 gives 94.5.
            set { panvalue = value; panvalue = (float)((panvalue + 45) * 1.05); SetValue(FXPanBarPosition_Property, panvalue); }
        }

        public static readonly DependencyProperty FXPanBarPosition_Property =
        DependencyProperty.Register("FXPanPosition_Value", typeof(float), typeof(FxBottomEncoderControl));
        #endregion
        #endregion

    }
}
