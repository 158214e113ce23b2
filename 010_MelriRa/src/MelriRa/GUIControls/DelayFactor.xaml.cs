/*
 * Code-behind for a control that shows sixteen delay-factor labels and picks one out. Setting
 * FactorSV_Value truncates the value to an index, publishes the matching name from
 * DelayFactorNames through FactorPosition_String, enlarges and recolours the selected TextBlock
 * and shrinks all the others. The other properties store the value in both a dependency property
 * and a private field, with no further work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SharedResources;




namespace MelriRa.GUIControls
{
    public partial class DelayFactor : UserControl
    {
        public DelayFactor()
        {
            this.InitializeComponent();
            // Index order here must match DelayFactorNames, because slot i is the label
            // highlighted for index i. It is built after InitializeComponent because the named
            // TextBlocks exist only once the XAML has loaded.
            highlight = new TextBlock[16] { one, two, three, four, five, six, severn, eight, nine,  ten,  eleven, twelve, thirteen, fourteen, fifteen, sixteen };
        }

        #region STATIC HASH

        /// <summary>
        /// Sixteen display names, indexed by the truncated FactorSV_Value; for example, a value of
        /// 6 selects "1/4" and a value of 8 selects "1".
        /// </summary>
        private static string[] DelayFactorNames = new string[16] {"1/32","1/16T", "1/16","1/8T", "1/8", "1/4T", "1/4", "1/2",    "1",    "2",   "3",    "4",    "5",    "6",     "7",     "8"      };

        #endregion


        #region FIELDS

        /// <summary>
        /// Private copies kept alongside the dependency properties; each CLR setter below writes
        /// both.
        /// </summary>
        private float Factor_value;
        private float FactorPosition = 0;
        private string FactorString = "0.0 dB";
        private TextBlock[] highlight;
        private System.Windows.Media.Brush FactorColour;

        #endregion 
 

        #region DEPENDANCY PROPERTIES
 

        /// <summary>
        /// None of these registrations has metadata, so no change callback exists. The setter logic
        /// below runs only when the CLR property itself is assigned, because WPF bindings and
        /// direct SetValue calls bypass the wrapper.
        /// </summary>
        public static readonly DependencyProperty FactorPosition_Property =
            DependencyProperty.Register("FactorPosition_Value", typeof(float), typeof(DelayFactor));

        public static readonly DependencyProperty FactorSV_Property =
            DependencyProperty.Register("FactorSV_Value", typeof(float), typeof(DelayFactor));

        public static readonly DependencyProperty FactorString_Property =
            DependencyProperty.Register("FactorPosition_String", typeof(string), typeof(DelayFactor));


        public static readonly DependencyProperty FactorColour_Property =
            DependencyProperty.Register("FactorPosition_Colour", typeof(System.Windows.Media.Brush), typeof(DelayFactor));

        #endregion


        #region Properties

        public float FactorPosition_Value
        {
            get { return (float)GetValue(FactorPosition_Property); }
            set { SetValue(FactorPosition_Property, value);

         
                FactorPosition = value;
            }
        }

    
        public string FactorPosition_String
        {
            get { return (string)GetValue(FactorString_Property); }
            set { SetValue(FactorString_Property, value);
                FactorString =  value;
            }
        }

        public System.Windows.Media.Brush FactorPosition_Colour
        {
            get { return (System.Windows.Media.Brush)GetValue(FactorColour_Property); }
            set
            {
                SetValue(FactorColour_Property, value);
                FactorColour = value;
            }
        }

        public float FactorSV_Value
        {
            get { return (float)GetValue(FactorSV_Property); }
            set { SetValue(FactorSV_Property, value);

                // After truncation the value must be 0 to 15, or the name and label lookups throw
                // IndexOutOfRangeException. Example: 9.8 truncates to 9, which shows "2" and
                // highlights the tenth label.
                Factor_value = value;
                BrushConverter colour = new BrushConverter();
                FactorPosition_String = DelayFactorNames[(int)Factor_value];

                for (int content = 0; content < 16; content++)
                {
                    if (content == (int)Factor_value)
                    {
                        // Indices 8 to 15 hold the whole-number names and are drawn at size 60;
                        // the fractional names at 0 to 7 are drawn at size 40.
                        if (content > 7)
                            highlight[content].FontSize = 60;
                        else
                            highlight[content].FontSize = 40;
                        highlight[content].Foreground = (Brush)colour.ConvertFromString("#FF64EA0D");
                    }
                    else
                    {
                        // Each unselected label is reset, so after repeated sets only one label
                        // stays enlarged and uses the #FF64EA0D brush.
                        highlight[content].FontSize = 10; 
                        highlight[content].Foreground = (Brush)colour.ConvertFromString("#FFFFFF00");
                    }
                }

            }
        }
        #endregion
    }




}
