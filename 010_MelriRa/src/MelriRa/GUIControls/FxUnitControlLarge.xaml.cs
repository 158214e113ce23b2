/*
 * Drives a WPF user control that shows one effects unit: its name and number, a source label, two
 * input feed level bars with readouts and colour, modulation and reverb pre-delay bars, and three
 * mute indicators. Each value lives in a dependency property registered on the control. The CLR
 * setters for the raw inputs (feed levels, pre-delays, mute flags) work out secondary properties
 * such as rounded text, bar position, brush and visibility, and write those too. Those derivations
 * run only when the CLR setters are called. The constructor loads three gradient brushes that the
 * feed setters pick between or adjust. A double click on the unit name label is passed on as the
 * UnitNameDoubleClicked event.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for FxUnitControlLarge.xaml
    /// </summary>
    public partial class FxUnitControlLarge : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Copy of the surface object kept next to its dependency property; it is written only
        /// after SetValue succeeds in the FxUnit_SurfaceObjectSV_Value setter.
        /// </summary>
        private Galritra.Objects.SurfaceObject m_SurfaceObj;

        /// <summary>
        /// Some registered names differ from the CLR wrappers below; for example
        /// "FxUnit_Configuration_Value" backs FxUnit_Configuration. No property gets metadata, so
        /// the defaults are 0, null or Visibility.Visible, and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty FxUnit_SurfaceObj_Property = DependencyProperty.Register("FxUnit_SurfaceObjectSV_Value", typeof(Galritra.Objects.SurfaceObject), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty FxUnit_Configration_Property = DependencyProperty.Register("FxUnit_Configuration_Value", typeof(int), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty FxUnit_Name_Property = DependencyProperty.Register("FxUnit_Name_Value", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty FxUnitNumber_Property = DependencyProperty.Register("FxUnitNumber_Value", typeof(int), typeof(FxUnitControlLarge));

        public static readonly DependencyProperty FxSourceName_Property = DependencyProperty.Register("FxSourceName_String", typeof(string), typeof(FxUnitControlLarge));

        /// <summary>
        /// Per feed: visibility, label text, raw level, rounded level text, bar position and brush;
        /// only the raw level setter fills in the bar position and brush.
        /// </summary>
        public static readonly DependencyProperty Feed1_Enable_Property = DependencyProperty.Register("Feed1_Enable", typeof(Visibility), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed1_String_Property = DependencyProperty.Register("Feed1_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed1_Value_Property = DependencyProperty.Register("Feed1_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed1BarPosition_String_Property = DependencyProperty.Register("Feed1BarPosition_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed1BarPosition_Property = DependencyProperty.Register("Feed1BarPosition_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed1_Colour_Property = DependencyProperty.Register("Feed1_Colour", typeof(Brush), typeof(FxUnitControlLarge));

        public static readonly DependencyProperty Feed2_Enable_Property = DependencyProperty.Register("Feed2_Enable", typeof(Visibility), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed2_String_Property = DependencyProperty.Register("Feed2_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed2_Value_Property = DependencyProperty.Register("Feed2_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed2BarPosition_String_Property = DependencyProperty.Register("Feed2BarPosition_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed2BarPosition_Property = DependencyProperty.Register("Feed2BarPosition_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty Feed2_Colour_Property = DependencyProperty.Register("Feed2_Colour", typeof(Brush), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty SelectionIndex_Property = DependencyProperty.Register("SelectionIndex_Value", typeof(int), typeof(FxUnitControlLarge));

        /// <summary>
        /// Each pre-delay keeps its raw millisecond value, its text and its bar length as separate
        /// properties; only the _Value setters compute the other two.
        /// </summary>
        public static readonly DependencyProperty ModPreDelay_String_Property = DependencyProperty.Register("ModPreDelay_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty ModPreDelay_Property = DependencyProperty.Register("ModPreDelay_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty ModPreDelayBar_Property = DependencyProperty.Register("ModPreDelayBar_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty RevPreDelay_String_Property = DependencyProperty.Register("RevPreDelay_String", typeof(string), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty RevPreDelay_Value_Property = DependencyProperty.Register("RevPreDelay_Value", typeof(float), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty RevPreDelayBar_Property = DependencyProperty.Register("RevPreDelayBar_Value", typeof(float), typeof(FxUnitControlLarge));

        /// <summary>
        /// Each mute flag is an int paired with a Visibility property; the int setters keep each
        /// pair in step.
        /// </summary>
        public static readonly DependencyProperty ModMute_Value_Property = DependencyProperty.Register("ModMute_Value", typeof(int), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty RevMute_Value_Property = DependencyProperty.Register("RevMute_Value", typeof(int), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty DelMute_Value_Property = DependencyProperty.Register("DelMute_Value", typeof(int), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty RevMute_Vis_Property = DependencyProperty.Register("RevMute_Vis", typeof(Visibility), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty ModMute_Vis_Property = DependencyProperty.Register("ModMute_Vis", typeof(Visibility), typeof(FxUnitControlLarge));
        public static readonly DependencyProperty DelMute_Vis_Property = DependencyProperty.Register("DelMute_Vis", typeof(Visibility), typeof(FxUnitControlLarge));

        /// <summary>
        /// Last prefixed source text written by FxSourceName_String.
        /// </summary>
        string SourceName;

        /// <summary>
        /// Plain copies of the last values passed to the matching setters, used while deriving
        /// text, bar and colour.
        /// </summary>
        float feed1_value, feed2_value, mod_delay_value, rev_delay_value;

        /// <summary>
        /// Brush for levels at or below zero; the two tip brushes below serve positive levels on
        /// feed 1 and feed 2.
        /// </summary>
        LinearGradientBrush LevelRectBrush;
        LinearGradientBrush LevelRectBrushTip;
        LinearGradientBrush LevelRectBrushTip2;

        LinearGradientBrush feed1colour;
        LinearGradientBrush feed2colour;

        public FxUnitControlLarge()
        {
            // InitializeComponent must run before the FindResource calls so the XAML-defined
            // resources exist; FindResource throws when a key is missing, which would fail
            // construction.
            this.InitializeComponent();

            LevelRectBrush = (LinearGradientBrush)FindResource("LevelColor");
            LevelRectBrushTip = (LinearGradientBrush)FindResource("LevelRedColor");
            LevelRectBrushTip2 = (LinearGradientBrush)FindResource("LevelRedColor2");

            // The feed setters change the gradient stops on the brush objects held in these two
            // fields rather than building new brushes, so each change persists on that object.
            feed1colour = LevelRectBrushTip;
            feed2colour = LevelRectBrushTip2;
        }

        /// <summary>
        /// Raised with the mouse event arguments when the unit name label is double-clicked.
        /// </summary>
        public event EventHandler UnitNameDoubleClicked;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name only when there is at least one subscriber.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public Galritra.Objects.SurfaceObject FxUnit_SurfaceObjectSV_Value
        {
            get
            {
                return (Galritra.Objects.SurfaceObject)GetValue(FxUnit_SurfaceObj_Property);
            }
            set
            {

                // If SetValue throws, the exception is logged under the configured process name
                // and swallowed, so both the property and m_SurfaceObj keep their previous values.
                try
                {
                    this.SetValue(FxUnit_SurfaceObj_Property, value);
                    m_SurfaceObj = value;
                }
                catch (System.Exception ex)
                {
                    Logger.Write(ex, Properties.ClassSettings.Default.ProcessName);
                }
            }
        }

        public int FxUnit_Configuration
        {
            get { return (int)GetValue(FxUnit_Configration_Property); }
            set { this.SetValue(FxUnit_Configration_Property, value); }
        }

        public string FxUnit_Name
        {
            get { return (string)GetValue(FxUnit_Name_Property); }
            // Besides storing the name, writes it straight into the FxUnitName label's content. A
            // binding or direct SetValue on the property skips this wrapper and would not update
            // the label.
            set { this.SetValue(FxUnit_Name_Property, value); FxUnitName.Content = value; }
        }
        public int FxUnitNumber
        {
            get { return (int)GetValue(FxUnitNumber_Property); }
            // Unit numbers are zero-based: the label shows value + 1 padded to two digits, so 0
            // displays " FX Unit No. 01 " and 11 displays " FX Unit No. 12 ".
            set { this.SetValue(FxUnitNumber_Property, value); FxUnitNum.Content = string.Format(" FX Unit No. {0} ", (value + 1).ToString("D2")); }
        }

        public string FxSourceName_String
        {
            get { return (string)GetValue(FxSourceName_Property); }
            // The stored value already carries the "Source = " prefix. After setting "Mic" the
            // getter returns "Source = Mic", and writing that back would prefix it twice.
            set { SourceName = string.Format("Source = {0}", value); this.SetValue(FxSourceName_Property, SourceName); }
        }

        // ***                ***
        // *** INPUT FEED BOX ***
        // ***                ***

        public Visibility Feed1_Enable
        {
            get { return (Visibility)GetValue(Feed1_Enable_Property); }
            set
            {
                // The incoming value is inverted: Hidden is stored as Visible, and Visible or
                // Collapsed is stored as Hidden.
                if (value == Visibility.Hidden) value = Visibility.Visible;
                else value = Visibility.Hidden;
                this.SetValue(Feed1_Enable_Property, value);
            }
        }

        public Brush Feed1_Colour
        {
            get { return (Brush)GetValue(Feed1_Colour_Property); }
            set { this.SetValue(Feed1_Colour_Property, value); }
        }

        public string Feed1_String
        {
            get { return (string)GetValue(Feed1_String_Property); }
            set { this.SetValue(Feed1_String_Property, value); }
        }

        public string Feed1BarPosition_String
        {
            get { return (string)GetValue(Feed1BarPosition_String_Property); }
            set { this.SetValue(Feed1BarPosition_String_Property, value); }
        }

        public float Feed1BarPosition_Value
        {
            get { return (float)GetValue(Feed1BarPosition_Property); }
            set { this.SetValue(Feed1BarPosition_Property, value); }
        }

        public float Feed1_Value
        {
            get { return (float)GetValue(Feed1_Value_Property); }
            set
            {
                // The readout, bar position and colour are derived only in this setter; setting
                // Feed1_Value_Property through a binding or SetValue skips all of them.
                this.SetValue(Feed1_Value_Property, value);
                feed1_value = value;
                // The readout rounds to a whole number, so -12.6 gives "-13". The bar maps
                // -80..-40 onto 0..28, -40..-10 onto 28..105 and -10..10 onto 105..195, each
                // linearly. So -20 gives 28 + 77 * 20/30 ≈ 79.3 and 0 gives 105 + 90 * 10/20 =
                // 150. The ranges meet at -40 (28) and -10 (105), and levels outside -80..10 leave
                // the previous position in place.
                Feed1BarPosition_String = string.Format("{0:#0}", feed1_value);

                // Set Position of level indicator position
                if (feed1_value >= -40 && feed1_value <= -10)
                    Feed1BarPosition_Value = (float)(28 + 77 * Math.Abs((40 + feed1_value) / 30));
                else if (feed1_value > -10 && feed1_value <= 10)
                    Feed1BarPosition_Value = (float)(105 + 90 * Math.Abs((10 + feed1_value) / 20));
                else if (feed1_value >= -80 && feed1_value < -40)
                    Feed1BarPosition_Value = (float)(0 + 28 * Math.Abs((80 + feed1_value) / 40));

                // Set colour of level indicator
                if (feed1_value <= 0) Feed1_Colour = LevelRectBrush;
                else
                {
                    // Positive levels move the first gradient stop of this feed's red brush to
                    // level * 0.0393, so 5 gives 0.1965 and 10 gives 0.393. The stop stays there
                    // while the level is at or below zero and the normal brush is shown.
                    feed1colour.GradientStops[0].Offset = feed1_value * 0.0393;
                    Feed1_Colour = feed1colour;
                }
            }
        }


        public Visibility Feed2_Enable
        {
            get { return (Visibility)GetValue(Feed2_Enable_Property); }
            set
            {
                // Same inversion as Feed1_Enable: Hidden becomes Visible and anything else becomes
                // Hidden.
                if (value == Visibility.Hidden) value = Visibility.Visible;
                else value = Visibility.Hidden;
                this.SetValue(Feed2_Enable_Property, value);
            }
        }

        public string Feed2_String
        {
            get { return (string)GetValue(Feed2_String_Property); }
            set { this.SetValue(Feed2_String_Property, value); }
        }

        public Brush Feed2_Colour
        {
            get { return (Brush)GetValue(Feed2_Colour_Property); }
            set { this.SetValue(Feed2_Colour_Property, value); }
        }

        public string Feed2BarPosition_String
        {
            get { return (string)GetValue(Feed2BarPosition_String_Property); }
            set { this.SetValue(Feed2BarPosition_String_Property, value); }
        }

        public float Feed2BarPosition_Value
        {
            get { return (float)GetValue(Feed2BarPosition_Property); }
            set { this.SetValue(Feed2BarPosition_Property, value); }
        }

        public float Feed2_Value
        {
            get { return (float)GetValue(Feed2_Value_Property); }
            set
            {
                // Mirrors Feed1_Value: the same rounding, the same three linear bar ranges over
                // -80..10 and the same colour rule, applied to the Feed2 properties.
                this.SetValue(Feed2_Value_Property, value);
                feed2_value = value;
                Feed2BarPosition_String = string.Format("{0:#0}", feed2_value);            // Set status line display

                // Set Position of level indicator position
                if (feed2_value >= -40 && feed2_value <= -10)
                    Feed2BarPosition_Value = (float)(28 + 77 * Math.Abs((40 + feed2_value) / 30));
                else if (feed2_value > -10 && feed2_value <= 10)
                    Feed2BarPosition_Value = (float)(105 + 90 * Math.Abs((10 + feed2_value) / 20));
                else if (feed2_value >= -80 && feed2_value < -40)
                    Feed2BarPosition_Value = (float)(0 + 28 * Math.Abs((80 + feed2_value) / 40));

                // Set colour of level indicator
                if (feed2_value <= 0) Feed2_Colour = LevelRectBrush;
                else
                {
                    // Adjusts the second red brush, so feed 1 and feed 2 can show different
                    // offsets at once; a level of 8 gives 0.3144.
                    feed2colour.GradientStops[0].Offset = feed2_value * 0.0393;
                    Feed2_Colour = feed2colour;
                }
            }
        }



        public string ModPreDelay_String
        {
            get { return (string)GetValue(ModPreDelay_String_Property); }
            set { this.SetValue(ModPreDelay_String_Property, value); }
        }

        public float ModPreDelay_Value
        {
            get { return (float)GetValue(ModPreDelay_Property); }
            set
            {
                // The bar length is 2.8 units per millisecond on top of a fixed 40, so 0 ms gives
                // 40 and 25 ms gives 110. No clamping is applied, and the text rounds to whole
                // milliseconds, e.g. 12.5 shows "13 mS".
                this.SetValue(ModPreDelay_Property, value);
                mod_delay_value = value;
                ModPreDelay_String = string.Format("{0:#0} mS", mod_delay_value);            // Set status line display
                ModPreDelayBar_Value = (float)(mod_delay_value * 2.8) + 40;                   // Normalise the delay.
            }
        }

        public float ModPreDelayBar_Value
        {
            get { return (float)GetValue(ModPreDelayBar_Property); }
            set { this.SetValue(ModPreDelayBar_Property, value); }
        }

        public string RevPreDelay_String
        {
            get { return (string)GetValue(RevPreDelay_String_Property); }
            set { this.SetValue(RevPreDelay_String_Property, value); }
        }

        public float RevPreDelay_Value
        {
            get { return (float)GetValue(RevPreDelay_Value_Property); }
            set
            {
                // Uses the same scale as the modulation pre-delay: 10 ms gives a bar of 68 and the
                // text "10 mS".
                this.SetValue(RevPreDelay_Value_Property, value);
                rev_delay_value = value;
                RevPreDelay_String = string.Format("{0:#0} mS", rev_delay_value);            // Set status line display
                RevPreDelayBar_Value = (float)(rev_delay_value * 2.8) + 40;                   // Normalise the delay.
            }
        }

        public float RevPreDelayBar_Value
        {
            get { return (float)GetValue(RevPreDelayBar_Property); }
            set { this.SetValue(RevPreDelayBar_Property, value); }
        }

        // Mute button values stored as int (0 or 1)
        // Visibility set to hidden (invisible) or visible.
        //
        public int RevMute_Value
        {
            get { return (int)GetValue(RevMute_Value_Property); }
            set
            {
                this.SetValue(RevMute_Value_Property, value);

                // Zero maps to Hidden; any other value, not only 1, maps to Visible.
                if (value == 0) RevMute_Vis = Visibility.Hidden;
                else RevMute_Vis = Visibility.Visible;
            }
        }

        public Visibility RevMute_Vis
        {
            get { return (Visibility)GetValue(RevMute_Vis_Property); }
            set { this.SetValue(RevMute_Vis_Property, value); }
        }

        public int ModMute_Value
        {
            get { return (int)GetValue(ModMute_Value_Property); }
            set
            {
                this.SetValue(ModMute_Value_Property, value);

                // Same rule as RevMute_Value: 0 hides the indicator, any non-zero value shows it.
                if (value == 0) ModMute_Vis = Visibility.Hidden;
                else ModMute_Vis = Visibility.Visible;
            }
        }

        public int DelMute_Value
        {
            get { return (int)GetValue(DelMute_Value_Property); }
            set
            {
                this.SetValue(DelMute_Value_Property, value);

                // Same rule again for the delay mute: 0 gives Hidden, non-zero gives Visible.
                if (value == 0) DelMute_Vis = Visibility.Hidden;
                else DelMute_Vis = Visibility.Visible;
            }
        }

        public Visibility ModMute_Vis
        {
            get { return (Visibility)GetValue(ModMute_Vis_Property); }
            set { this.SetValue(ModMute_Vis_Property, value); }
        }

        public Visibility DelMute_Vis
        {
            get { return (Visibility)GetValue(DelMute_Vis_Property); }
            set { this.SetValue(DelMute_Vis_Property, value); }
        }

        private void FxUnitName_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Hands the MouseButtonEventArgs on as the event arguments; nothing happens when no
            // handler is attached.
            UnitNameDoubleClicked?.Invoke(this, e);
        }
    }
}
