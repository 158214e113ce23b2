/*
 * Draws a panel button that shows up to two text lines and colours itself from its selection code
 * and whether it has text. Displayed_String_Value and Selected_Value both set Display_Box's
 * background and border and DisplayTextA's foreground, using the brushes prepared in the
 * constructor. Because both setters write the same properties, whichever runs last decides the
 * colours. Text_Status_Value picks which text lines show and shifts their margins. Xoff_Value
 * toggles the Availability element, and Style_Value swaps in a named style resource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SocketDisplayBoxControl.xaml
    /// </summary>
    public partial class SocketDisplayBoxControl : UserControl
    {
        // Text Status Property
        public static readonly DependencyProperty Text_Status_Property = DependencyProperty.Register("Text_Status_Value", typeof(DisplayModes), typeof(SocketDisplayBoxControl), new UIPropertyMetadata(DisplayModes.Both_A_and_B));
        /// <summary>
        /// Both_A_and_B shows both lines; each of the other two modes collapses one line and shifts
        /// the remaining one.
        /// </summary>
        public enum DisplayModes { Both_A_and_B, A_Text_UpperOnly, B_Text_BottomOnly}


        // Style Property
        public static readonly DependencyProperty Style_Property = DependencyProperty.Register("Style_Value", typeof(string), typeof(SocketDisplayBoxControl));
        /// <summary>
        /// Holds the style found by the latest Style_Value lookup.
        /// </summary>
        private Style newStyle;

        public string Style_Value
        {
            get { return (string)GetValue(Style_Property); }
            set { 
                    // FindResource throws for an unknown key, so the catch handles a missing key,
                    // while the null branch handles a resource that isn't a Style.
                    try
                    {
                        newStyle =  FindResource(value) as Style;
                        if (newStyle != null)
                        {
                            Display_Box.Style = newStyle;
                        }
                        else
                        {
                            Console.WriteLine("Cant find");
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Ex", ex);
                    }
                }
        }


        //Xoff property indicates Availablity.
        public static readonly DependencyProperty Xoff_Property  = DependencyProperty.Register("Xoff_Value", typeof(bool), typeof(SocketDisplayBoxControl));
        public bool Xoff_Value
        {
            get { return (bool)GetValue(Xoff_Property); }
            // The visibility update runs only when this CLR setter is called; WPF bindings and
            // XAML attribute values set the dependency property directly and skip it.
            set { 
                SetValue(Xoff_Property,value);

                if (!value)
                {
                    Availability.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Availability.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        // Support Modes.
        public DisplayModes Text_Status_Value
        {
            get { return (DisplayModes)GetValue(Text_Status_Property); }
            // Shows or collapses the two lines and adjusts their margins. A_Text_UpperOnly moves
            // TextA_Box down by 11 units, and B_Text_BottomOnly moves TextB_Box up by 11. Each
            // case resets the other box's margin to zero, so switching modes never leaves a
            // previous shift behind.
            set { SetValue(Text_Status_Property, value);
                switch (value)
                {
                        
                                    case DisplayModes.Both_A_and_B:
                                            {
                                                DisplayTextA.Visibility = System.Windows.Visibility.Visible;
                                                DisplayTextB.Visibility = System.Windows.Visibility.Visible;
                                                TextA_Box.Margin = new Thickness(0, 0, 0, 0);
                                                TextB_Box.Margin = new Thickness(0, 0, 0, 0);

                                                break;
                                            }
                                    case DisplayModes.A_Text_UpperOnly:
                                            {
                                                DisplayTextA.Visibility = System.Windows.Visibility.Visible;
                                                DisplayTextB.Visibility = System.Windows.Visibility.Collapsed;
                                                TextA_Box.Margin = new Thickness(0, 11, 0, 0);
                                                TextB_Box.Margin = new Thickness(0, 0, 0, 0);

                                                break;
                                            }
                                    case DisplayModes.B_Text_BottomOnly:
                                            {
                                                DisplayTextA.Visibility = System.Windows.Visibility.Collapsed;
                                                DisplayTextB.Visibility = System.Windows.Visibility.Visible;
                                                TextA_Box.Margin = new Thickness(0, 0, 0, 0);
                                                TextB_Box.Margin = new Thickness(0, -11, 0, 0);

                                                break;
                                            }
                    
                }

            }
        }
 


        /// <summary>
        /// Holds the selection code: 0xFF means not selected, 0x01 means selected and 0x02 means
        /// used.
        /// </summary>
        private UInt16 Selected = 0xFF;

        /// <summary>
        /// These brushes are created empty; the constructor sets their colours or replaces them.
        /// </summary>
        private SolidColorBrush BackgroundColour = new SolidColorBrush();           // = Subtle Blue
        private SolidColorBrush SelectedBackgroundColour = new SolidColorBrush();   // = Pink
        private SolidColorBrush UsedBoarderColour = new SolidColorBrush();          // = Yellow

        private SolidColorBrush BoarderColour = new SolidColorBrush();              // = Silver
        private SolidColorBrush SelectedBoarderColour = new SolidColorBrush();      // = Silver

        private SolidColorBrush OffColour = new SolidColorBrush();                  // = Dark Grey

        private SolidColorBrush TextColour = new SolidColorBrush();                 // = Off White
        private SolidColorBrush SelectedTextColour = new SolidColorBrush();         // = Off White
        private SolidColorBrush UsedBackgroundColour = new SolidColorBrush();      //  = Green
        private SolidColorBrush UsedTextColour = new SolidColorBrush();

        public SocketDisplayBoxControl()
        {
            InitializeComponent();
            // An alpha of 255 makes each of these custom colours fully opaque.
            BackgroundColour.Color = Color.FromArgb(255, 49, 92, 207);
            OffColour.Color = Color.FromArgb(255, 37, 37, 32);
            TextColour.Color = Color.FromArgb(255, 240, 233, 233);

            SelectedBackgroundColour.Color = Color.FromArgb(255, 230, 18, 201);
            // These assignments replace the freshly created brushes with WPF's shared stock
            // brushes, which are frozen, so their Color can't be changed later.
            BoarderColour = Brushes.Silver;
            SelectedBoarderColour = Brushes.Silver;
            SelectedTextColour.Color = Color.FromArgb(255, 240, 233, 233);

            UsedBoarderColour = Brushes.Yellow;
            UsedBackgroundColour = Brushes.Green;
            UsedTextColour = Brushes.Yellow;
        }

        public string Displayed_String_Value
        {
            get { return DisplayTextA.Text; }
            set {
                DisplayTextA.Text = value; 
                // A null value isn't equal to "", so it falls through to the lit branches below.
                if (value == "")
                {
                    // An empty label paints the text in the background colour so it disappears;
                    // the border keeps whatever brush it had.
                    Display_Box.Background = OffColour;
                    DisplayTextA.Foreground = OffColour;
                }
                else
                {
                    // 0xFF gives the normal colours and 0x02 the used colours; any other code,
                    // such as 0x01 or 0x07, gets the selected colours.
                    if (Selected == 0xFF)
                    {
                        Display_Box.Background = BackgroundColour;

                        DisplayTextA.Foreground = TextColour;
                        Display_Box.BorderBrush = BoarderColour;

                    }
                    else if (Selected == 0x02)
                    {
                        Display_Box.Background = UsedBackgroundColour;

                        DisplayTextA.Foreground = UsedTextColour;
                        Display_Box.BorderBrush = UsedBoarderColour;

                    }
                    else
                    {
                        Display_Box.Background = SelectedBackgroundColour;

                        DisplayTextA.Foreground = SelectedTextColour;
                        Display_Box.BorderBrush = SelectedBoarderColour;

                    }
                }
            }
        }
        public UInt16 Selected_Value
        {
            get { return Selected; }
            set
            {

                // The code is stored before anything else, so Displayed_String_Value sees it even
                // when the button is currently off.
                Selected = value;
                // This reads the text back through DisplayTextA, so an empty label keeps the off
                // colours whatever the code is.
                if (Displayed_String_Value == "")
                {
                    Display_Box.Background = OffColour;
                    DisplayTextA.Foreground = OffColour;
                }
                else
                {
                    // Only 0xFF, 0x01 and 0x02 are matched here; any other code leaves the colours
                    // as they were. Displayed_String_Value would instead treat such a code as
                    // selected.
                    switch (Selected)
                    {
                        case 0xFF: // Face off the Button 'Light' is out, part of the display is on.
                            Display_Box.Background = BackgroundColour;
                            
                            DisplayTextA.Foreground = TextColour;
                            Display_Box.BorderBrush = BoarderColour;
                            // Deselecting also clears the second text line; the other codes leave
                            // it untouched.
                            DisplayTextB.Text = "";
                            break;

                        case 0x01: // Something has been selected and turned on.
                            Display_Box.Background = SelectedBackgroundColour;

                            DisplayTextA.Foreground = SelectedTextColour;
                            Display_Box.BorderBrush = SelectedBoarderColour;
                            break;
                        case 0x02: // Used.
                            Display_Box.Background = UsedBackgroundColour;
                            
                            DisplayTextA.Foreground = UsedTextColour; 
                            Display_Box.BorderBrush = UsedBoarderColour;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Marks the key event handled so it doesn't route further up the element tree.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
