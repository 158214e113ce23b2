namespace MelriRa
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #region Colour OLED properties

    /// <summary>
    /// Interaction logic for ColourOled_96_96.xaml
    /// </summary>
    public partial class ColourOled_96_96 : UserControl
    {
        #region OLED Select Display Type Setup

        /// <summary>
        /// The numeric order of these members is the contract for Select_DisplayType_Value, so
        /// Background must stay 0 and new members go at the end.
        /// </summary>
        public enum eOledDisplayType
        {
            Background,
            Fader,
            GEQ,
            User
        }

        /// <summary>
        /// Registered as Int32 rather than as the enum, so callers pass the integer from
        /// eOledDisplayType. The default 0 is Background.
        /// </summary>
        public static readonly DependencyProperty Select_DisplayType_Property = DependencyProperty.Register(
            "Select_DisplayType_Value", // Property Name
            typeof(Int32), // Property Type
            typeof(ColourOled_96_96), // Property Owner Type
            new PropertyMetadata(0, OnSelectDisplayTypeChanged)); // Metadata (Default Value)

        private static void OnSelectDisplayTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColourOled_96_96)d).ApplyDisplayType((int)e.NewValue);
        }

        /// <summary>
        /// Assignments through this wrapper, and values written by a binding or style, change
        /// which panel is visible.
        /// </summary>
        public int Select_DisplayType_Value
        {
            get
            {
                return (int)GetValue(Select_DisplayType_Property);
            }

            set
            {
                SetValue(Select_DisplayType_Property, value);
                ApplyDisplayType(value);
            }
        }

        private void ApplyDisplayType(int value)
        {
            {
                // Each case sets all three panels so that only one shows at a time. Leaving one
                // line out would keep the panel from the previous mode visible.
                switch ((eOledDisplayType)value)
                {
                    case eOledDisplayType.Background:

                        FaderDisplay.Visibility = Visibility.Collapsed;
                        GeqDisplay.Visibility = Visibility.Collapsed;
                        UserButtonDisplay.Visibility = Visibility.Collapsed;

                        break;

                    case eOledDisplayType.Fader:

                        FaderDisplay.Visibility = Visibility.Visible;
                        GeqDisplay.Visibility = Visibility.Collapsed;
                        UserButtonDisplay.Visibility = Visibility.Collapsed;

                        break;

                    case eOledDisplayType.GEQ:

                        FaderDisplay.Visibility = Visibility.Collapsed;
                        GeqDisplay.Visibility = Visibility.Visible;
                        UserButtonDisplay.Visibility = Visibility.Collapsed;

                        break;

                    case eOledDisplayType.User:

                        FaderDisplay.Visibility = Visibility.Collapsed;
                        GeqDisplay.Visibility = Visibility.Collapsed;
                        UserButtonDisplay.Visibility = Visibility.Visible;

                        break;

                    // Any integer outside 0 to 3, such as -1 or 7, is stored as it is but hides
                    // every panel, the same as Background.
                    default:

                        FaderDisplay.Visibility = Visibility.Collapsed;
                        GeqDisplay.Visibility = Visibility.Collapsed;
                        UserButtonDisplay.Visibility = Visibility.Collapsed;

                        break;
                }
            }
        }
        #endregion

        #region Fader Mode OLED Text Properties and Set/Get Method

        /// <summary>
        /// Identified the FaderDisplay_Text1_Value dependency property
        /// </summary>
        public static readonly DependencyProperty FaderDisplay_Text1_Property = DependencyProperty.Register(
            "FaderDisplay_Text1_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type
                                       // Note: Default value is not required

        /// <summary>
        /// Identified the FaderDisplay_Text2_Value dependency property
        /// </summary>
        public static readonly DependencyProperty FaderDisplay_Text2_Property = DependencyProperty.Register(
            "FaderDisplay_Text2_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type
                                       // Note: Default value is not required

        /// <summary>
        /// Identified the FaderDisplay_Text3_Value dependency property
        /// </summary>
        public static readonly DependencyProperty FaderDisplay_Text3_Property = DependencyProperty.Register(
            "FaderDisplay_Text3_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type
                                       // Note: Default value is not required

        /// <summary>
        /// Identified the FaderDisplay_Text4_Value dependency property
        /// </summary>
        public static readonly DependencyProperty FaderDisplay_Text4_Property = DependencyProperty.Register(
            "FaderDisplay_Text4_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type
                                       // Note: Default value is not required

        /// <summary>
        /// Gets or sets the FaderDisplay_Text1_Value property.
        /// </summary>
        public string FaderDisplay_Text1_Value
        {
            get
            {
                return (string)GetValue(FaderDisplay_Text1_Property);
            }

            set
            {
                SetValue(FaderDisplay_Text1_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets the FaderDisplay_Text2_Value property.
        /// </summary>
        public string FaderDisplay_Text2_Value
        {
            get
            {
                return (string)GetValue(FaderDisplay_Text2_Property);
            }

            set
            {
                SetValue(FaderDisplay_Text2_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets the FaderDisplay_Text3_Value property.
        /// </summary>
        public string FaderDisplay_Text3_Value
        {
            get
            {
                return (string)GetValue(FaderDisplay_Text3_Property);
            }

            set
            {
                SetValue(FaderDisplay_Text3_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets the FaderDisplay_Text4_Value property.
        /// </summary>
        public string FaderDisplay_Text4_Value
        {
            get
            {
                return (string)GetValue(FaderDisplay_Text4_Property);
            }

            set
            {
                SetValue(FaderDisplay_Text4_Property, value);
            }
        }
        #endregion

        #region Common Colours Properties and Set/Get Methold

        public static readonly DependencyProperty TextColour1_Property = DependencyProperty.Register(
            "TextColour1_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty TextColour2_Property = DependencyProperty.Register(
            "TextColour2_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty TextColour3_Property = DependencyProperty.Register(
            "TextColour3_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty TextColour4_Property = DependencyProperty.Register(
            "TextColour4_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty BackgroundColour1_Property = DependencyProperty.Register(
            "BackgroundColour1_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty BackgroundColour2_Property = DependencyProperty.Register(
            "BackgroundColour2_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty BackgroundColour3_Property = DependencyProperty.Register(
            "BackgroundColour3_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty BackgroundColour4_Property = DependencyProperty.Register(
            "BackgroundColour4_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty BoarderColour_Property = DependencyProperty.Register(
            "BoarderColour_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        /// <summary>
        /// The text and row-background colour setters below write straight to the named element and
        /// never call SetValue, so the getter returns the registered value, which is null unless it
        /// was set with SetValue.
        /// </summary>
        public SolidColorBrush TextColour1_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(TextColour1_Property));
            }

            set
            {
                // Foreground is set on the fader-mode row only. The rows in the user-button panel
                // take their colour from UserTextColour1_Value and UserTextColour2_Value.
                DisplayText1.Foreground = value;
            }
        }

        public SolidColorBrush TextColour2_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(TextColour2_Property));
            }

            set
            {
                DisplayText2.Foreground = value;
            }
        }

        public SolidColorBrush TextColour3_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(TextColour3_Property));
            }

            set
            {
                DisplayText3.Foreground = value;
            }
        }

        public SolidColorBrush TextColour4_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(TextColour4_Property));
            }

            set
            {
                DisplayText4.Foreground = value;
            }
        }

        public SolidColorBrush BackgroundColour1_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(BackgroundColour1_Property));
            }

            set
            {
                // This replaces the black background set in the constructor, and only for this row
                // of the fader panel.
                FD_Text1_Border.Background = value;
            }
        }

        public SolidColorBrush BackgroundColour2_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(BackgroundColour2_Property));
            }

            set
            {
                FD_Text2_Border.Background = value;
            }
        }

        public SolidColorBrush BackgroundColour3_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(BackgroundColour3_Property));
            }

            // Rows 3 and 4 store the value as well as applying it to FD_Text3_Border and
            // FD_Text4_Border.
            set
            {
                SetValue(BackgroundColour3_Property, value);
                FD_Text3_Border.Background = value;
            }
        }

        public SolidColorBrush BackgroundColour4_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(BackgroundColour4_Property));
            }

            set
            {
                SetValue(BackgroundColour4_Property, value);
                FD_Text4_Border.Background = value;
            }
        }

        public SolidColorBrush BoarderColour_Value
        {
            get
            {
                return ((SolidColorBrush)GetValue(BoarderColour_Property));
            }

            // DisplayBoarder binds its BorderBrush to this property, so the value shows up, but
            // only after the border is made visible, because the constructor hides it.
            set
            {
                SetValue(BoarderColour_Property, value);
            }
        }
        #endregion

        #region User Mode OLED Text Properties and Set Method

        public static readonly DependencyProperty UserDisplay_Text1_Property = DependencyProperty.Register(
            "UserDisplay_Text1_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty UserDisplay_Text2_Property = DependencyProperty.Register(
            "UserDisplay_Text2_Value", // Property Name
            typeof(String), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty UserTextColour1_Value_Property = DependencyProperty.Register(
            "UserTextColour1_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty UserTextColour2_Value_Property = DependencyProperty.Register(
            "UserTextColour2_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty UserBackgroundColour1_Value_Property = DependencyProperty.Register(
            "UserBackgroundColour1_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        public static readonly DependencyProperty UserBackgroundColour2_Value_Property = DependencyProperty.Register(
            "UserBackgroundColour2_Value", // Property Name
            typeof(SolidColorBrush), // Property Type
            typeof(ColourOled_96_96)); // Property Owner Type

        /// <summary>
        /// Gets or sets the UserDisplay_Text1_Value property.  This dependency property
        /// indicates the "Row 0" text.
        /// </summary>
        public string UserDisplay_Text1_Value
        {
            get
            {
                return (string)GetValue(UserDisplay_Text1_Property);
            }

            set
            {
                SetValue(UserDisplay_Text1_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets the UserDisplay_Text2_Value property.  This dependency property
        /// indicates the "Row 1" text.
        /// </summary>
        public string UserDisplay_Text2_Value
        {
            get
            {
                return (string)GetValue(UserDisplay_Text2_Property);
            }

            set
            {
                SetValue(UserDisplay_Text2_Property, value);
            }
        }

        /// <summary>
        /// Gets or sets the UserTextColour1_Value property.  This dependency property
        /// indicates the "Row 0" colour.
        /// </summary>
        public SolidColorBrush UserTextColour1_Value
        {
            get
            {
                return (SolidColorBrush)GetValue(UserTextColour1_Value_Property);
            }

            // Written straight to the element, so UserTextColour1_Value_Property keeps its own
            // value and the getter does not return this brush.
            set
            {
                UserDisplayText1.Foreground = value;
            }
        }

        /// <summary>
        /// Gets or sets the UserTextColour2_Value property.  This dependency property
        /// indicates the "Row 1" colour.
        /// </summary>
        public SolidColorBrush UserTextColour2_Value
        {
            get
            {
                return (SolidColorBrush)GetValue(UserTextColour2_Value_Property);
            }

            set
            {
                UserDisplayText2.Foreground = value;
            }
        }

        /// <summary>
        /// Gets or sets the UserBackgroundColour1_Value property.  This dependency property
        /// indicates the "Row 0" background.
        /// </summary>
        public SolidColorBrush UserBackgroundColour1_Value
        {
            get
            {
                return (SolidColorBrush)GetValue(UserBackgroundColour1_Value_Property);
            }

            // UserDisplayTop and UserDisplayBottom start black from the constructor, and these
            // setters replace that for the user-button rows only.
            set
            {
                UserDisplayTop.Background = value;
            }
        }

        /// <summary>
        /// Gets or sets the UserBackgroundColour2_Value property.  This dependency property
        /// indicates the "Row 1" background.
        /// </summary>
        public SolidColorBrush UserBackgroundColour2_Value
        {
            get
            {
                return (SolidColorBrush)GetValue(UserBackgroundColour2_Value_Property);
            }

            set
            {
                UserDisplayBottom.Background = value;
            }
        }

        #endregion

        /// <summary>
        /// Every row border starts black on black, so with nothing else set a row shows as plain
        /// black behind its text.
        /// </summary>
        public  ColourOled_96_96()
        {
            InitializeComponent();
            FD_Text1_Border.BorderBrush = System.Windows.Media.Brushes.Black;
            FD_Text1_Border.Background = System.Windows.Media.Brushes.Black;
            FD_Text2_Border.BorderBrush = System.Windows.Media.Brushes.Black;
            FD_Text2_Border.Background =  System.Windows.Media.Brushes.Black;
            FD_Text3_Border.BorderBrush = System.Windows.Media.Brushes.Black;
            FD_Text3_Border.Background = System.Windows.Media.Brushes.Black;
            FD_Text4_Border.BorderBrush = System.Windows.Media.Brushes.Black;
            FD_Text4_Border.Background = System.Windows.Media.Brushes.Black;
            // Hidden rather than Collapsed, so the outline keeps its place in the layout but draws
            // nothing until it is made visible.
            DisplayBoarder.Visibility = Visibility.Hidden;
            UserDisplayTop.BorderBrush = System.Windows.Media.Brushes.Black;
            UserDisplayTop.Background = System.Windows.Media.Brushes.Black;
            UserDisplayBottom.BorderBrush = System.Windows.Media.Brushes.Black;
            UserDisplayBottom.Background = System.Windows.Media.Brushes.Black;
            // Runs layout at once at the fixed 96 by 96 size, so the control has a size and
            // arrangement even before it is placed in a visual tree.
            Measure(new Size(96, 96));
            Arrange(new Rect(new Size(96, 96)));
        }
    }

    #endregion
}
