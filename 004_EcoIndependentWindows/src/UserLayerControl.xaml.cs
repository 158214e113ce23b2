/*
 * A WPF user control that shows one layer entry. It exposes dependency properties for its colour,
 * name, type, mode and left/right flags, and several property setters also restyle the named child
 * elements Imagebox, Screen and Side. The visual side effects run only when a property is assigned
 * through its wrapper property; a binding or style that writes the dependency property directly
 * stores the value without them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace EcoIndependentWindows
{
    public partial class UserLayerControl
    {
        /// <summary>
        /// Each registration gives no default metadata, so unset values read back as the type
        /// default: a transparent black Color, null for Brush and string, 0 for int, false for
        /// bool.
        /// </summary>
        public static readonly DependencyProperty BackgroundColourProperty = DependencyProperty.Register(
            "BackgroundColour", typeof (System.Windows.Media.Color), typeof (UserLayerControl));

        public static readonly DependencyProperty ColourNumProperty = DependencyProperty.Register(
            "ColourNum", typeof (int), typeof(UserLayerControl));

        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(
            "BackgroundBrush", typeof (Brush), typeof (UserLayerControl));

        public static readonly DependencyProperty NameValProperty = DependencyProperty.Register(
            "NameValue", typeof (string), typeof (UserLayerControl));

        /// <summary>
        /// Registered under the name TypeValue, which is the name XAML and bindings must use.
        /// </summary>
        public static readonly DependencyProperty TyepProperty = DependencyProperty.Register(
           "TypeValue", typeof(string), typeof(UserLayerControl));

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "ModeValue", typeof (int), typeof (UserLayerControl));

        public static readonly DependencyProperty ButtonPressProperty = DependencyProperty.Register(
            "ButtonPressValue", typeof (bool), typeof (UserLayerControl));

        public static readonly DependencyProperty SideProperty = DependencyProperty.Register(
            "SideValue", typeof(bool), typeof(UserLayerControl));

        public static readonly DependencyProperty ScreenProperty = DependencyProperty.Register(
            "ScreenValue", typeof(bool), typeof(UserLayerControl));
        
        /// <summary>
        /// The numeric order matters because ModeValue casts an int to this enum: 0 NotActive, 1
        /// Active, 2 Delete, 3 Edit.
        /// </summary>
        private enum ButtonModes
        {
            NotActive,
            Active,
            Delete,
            Edit
        }

        /// <summary>
        /// Holds a copy of the last colour set through BackgroundColour and is not read anywhere
        /// else in this class.
        /// </summary>
        System.Windows.Media.Color bColor;

        public UserLayerControl()
        {
            // Builds the child elements from the XAML, so Imagebox, Screen and Side exist before
            // any setter below touches them.
            InitializeComponent();
        }

        public System.Windows.Media.Color BackgroundColour
        {
            get { return (System.Windows.Media.Color)GetValue(BackgroundColourProperty); }
            set
            {
                SetValue(BackgroundColourProperty, value);
                bColor = value;

                // Color.ToString gives hex text such as "#FFFF0000" for opaque red, which
                // BrushConverter parses back into a solid brush.
                var col = bColor.ToString();
                // Keeps BackgroundBrush in step with BackgroundColour; setting BackgroundBrush
                // alone does not update the colour.
                BackgroundBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(col);
            }
        }
        
        public Brush BackgroundBrush
        {
            get { return (Brush) GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }

        public string NameValue
        {
            get { return (string) GetValue(NameValProperty); }
            set { SetValue(NameValProperty, value); }
        }

        public string TypeValue {
            get { return (string)GetValue(TyepProperty); }
            set
            {
                SetValue(TyepProperty, value);
            }
        }

        public bool ButtonPressValue
        {
            get { return (bool) GetValue(ButtonPressProperty); }
            set { SetValue(ButtonPressProperty, value); }
        }

        public int ColourNum
        {
            get { return (int) GetValue(ColourNumProperty); }
            set
            {
                SetValue(ColourNumProperty, value);                
            }
        }

        public int ModeValue
        {
            get { return (int) GetValue(ModeProperty); }
            set
            {
                SetValue(ModeProperty, value);

                // Values outside 0 to 3 match no case, so Imagebox keeps its previous visibility
                // and fill.
                switch ((ButtonModes) value)
                {
                    case ButtonModes.Active:
                        Imagebox.Visibility = Visibility.Visible;
                        // FindResource searches this control and its ancestors' resources and
                        // throws if the key is not found.
                        Imagebox.Fill = (System.Windows.Media.ImageBrush)FindResource("Active");                        
                        break;
                    // NotActive hides the image but leaves its last fill in place, so switching
                    // back to a visible mode replaces it.
                    case ButtonModes.NotActive:
                        Imagebox.Visibility = Visibility.Hidden;
                        break;
                    case ButtonModes.Delete:
                        Imagebox.Visibility = Visibility.Visible;
                        Imagebox.Fill = (System.Windows.Media.ImageBrush)FindResource("Delete");
                        break;
                    case ButtonModes.Edit:
                        Imagebox.Visibility = Visibility.Visible;
                        Imagebox.Fill = (System.Windows.Media.ImageBrush)FindResource("Edit");
                        break;
                }

            }
        }

        public bool ScreenValue
        {
            get { return (bool)GetValue(ScreenProperty); }
            set
            {
                SetValue(ScreenProperty, value);
                // Either value makes Screen visible; true shows "L" and false shows "R".
                if (value)
                {
                    Screen.Visibility = Visibility.Visible;
                    Screen.Text = "L";
                }
                else
                {
                    Screen.Visibility = Visibility.Visible;
                    Screen.Text = "R";
                }

            }
        }

        public bool SideValue
        {
            get { return (bool)GetValue(SideProperty); }
            set
            {
                SetValue(SideProperty, value);
                // Either value makes the Side arrow visible; true points it right and false points
                // it left.
                if (value)
                {
                    Side.Visibility = Visibility.Visible;
                    Side.Orientation = Microsoft.Expression.Media.ArrowOrientation.Right;
                }
                else
                {
                    Side.Visibility = Visibility.Visible;
                    Side.Orientation = Microsoft.Expression.Media.ArrowOrientation.Left;
                }

            }
        }        
    }
}
