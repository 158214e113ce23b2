/*
 * A WPF user control that draws a coloured assignment button and keeps its look in the properties
 * of three named XAML elements: the shape AssignButton and the text blocks Title and AssignMent.
 * Callers pick the fill with an integer passed to SetType, toggle Selected to switch the border
 * between red and black, and set the title, assignment text and shape size through pass-through
 * properties. The only state held outside the XAML elements is the selection flag. The
 * unmatched-type branch of SetType clears the assignment text, so callers must set AssignMentText
 * after SetType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for VcaAssignButton.xaml
    /// </summary>
    public partial class VcaAssignButton : UserControl
    {
        /// <summary>
        /// Constructor initializing et color
        /// </summary>
        public VcaAssignButton()
        {
            // InitializeComponent must run first, because it connects the XAML so that
            // AssignButton, Title and AssignMent refer to real elements. Each line after it writes
            // to those elements through the properties.
            InitializeComponent();
            // Sets the stroke directly rather than through Selected, so _Selected stays at its
            // initializer value of false and matches the black border.
            SetBoarder = Brushes.Black;
            // Sends 255 through the same switch callers use. If 255 matches none of the
            // VcaAssignColorType case values, the default branch runs: it paints a solid black
            // fill, sets white text and empties the assignment text.
            SetType = 255;
        }

        /// <summary>
        /// Set property for assign text
        /// </summary>
        public string AssignMentText
        {
            // Reads the live Text of the AssignMent element, so it returns whatever was set last,
            // including an empty string after the default branch of SetType.
            get { return AssignMent.Text; }
            // The value goes straight to the element. A later SetType call that hits the default
            // branch will overwrite it with an empty string.
            set { AssignMent.Text = value; }
        }
        
        /// <summary>
        /// Only the Selected setter writes this backing field. Writing SetBoarder directly changes
        /// the stroke without touching this flag, so the flag and the visible border can then
        /// disagree.
        /// </summary>
        private bool _Selected = false;
        /// <summary>
        /// Set property for display red border
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set
            {
                // The flag is stored before the brush is chosen, so the getter reports the new
                // value even while the stroke is changing.
                _Selected = value;
                // Selected maps to exactly two stroke brushes: true gives red, and false gives
                // black, which matches the constructor's default. Setting the same value twice
                // simply reassigns the same brush.
                if( _Selected)
                    SetBoarder   = Brushes.Red;
                else
                    SetBoarder = Brushes.Black;
            }
        }

        /// <summary>
        /// Set property for Button border
        /// </summary>
        public Brush SetBoarder
        {
            // The getter reads the stroke brush from the element, not a cached copy, so it shows
            // what Selected or a direct set applied last.
            get { return AssignButton.Stroke; }
            set { AssignButton.Stroke = value; }
        }

        /// <summary>
        /// Set property for Height
        /// </summary>
        public double SetHeight
        {
            // Reads and writes the Height of the AssignButton shape only. The UserControl's own
            // Height is left unchanged, so the shape can grow beyond the control's layout slot or
            // fall short of it.
            get { return AssignButton.Height; }
            set { AssignButton.Height = value; }
        }

        /// <summary>
        /// Set the button color
        /// </summary>
        public int SetType
        {
            get { return 1; }
            set
            {
                // The value is an int, so each case casts a VcaAssignColorType member to int. C#
                // rejects duplicate constant case labels, so two enum members that share a value
                // cannot both appear here. Each matched case builds a new brush and replaces the
                // previous fill.
                switch( value)
                {
                    case (int)VcaAssignColorType.RedColor: 
                        // Each case uses the same vertical gradient. It runs from (0.5, 0) at the
                        // top to (0.5, 1) at the bottom, with the edge colour at offsets 0 and 1
                        // and the main colour at 0.33 and 0.66. This gives a solid band across the
                        // middle third that blends into the edge colour above and below. For
                        // example, at offset 0.165, halfway between 0 and 0.33, the red case draws
                        // a colour about halfway between black and red.
                        LinearGradientBrush redColor = new LinearGradientBrush();
                        redColor.StartPoint = new Point(0.5, 0);
                        redColor.EndPoint = new Point(0.5, 1);
                        redColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        redColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        redColor.GradientStops.Add(new GradientStop(Colors.Red, 0.33));
                        redColor.GradientStops.Add(new GradientStop(Colors.Red, 0.66));
                        // With a red band, both the title and the assignment text are white. Every
                        // case sets both foregrounds together, so the two texts always share one
                        // colour.
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = redColor;
                        break;

                    case (int)VcaAssignColorType.YellowColor:
                        LinearGradientBrush yellowColor = new LinearGradientBrush();
                        yellowColor.StartPoint = new Point(0.5, 0);
                        yellowColor.EndPoint = new Point(0.5, 1);
                        yellowColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        yellowColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        yellowColor.GradientStops.Add(new GradientStop(Colors.Yellow, 0.33));
                        yellowColor.GradientStops.Add(new GradientStop(Colors.Yellow, 0.66));
                        // Light fills use black text. The yellow, pink, cyan, LightSteelBlue,
                        // LemonChiffon, LightSkyBlue and DarkGray bands do this, and every other
                        // matched band uses white text.
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = yellowColor;
                        break;
                    case (int)VcaAssignColorType.GreenColor:
                        LinearGradientBrush greenColor = new LinearGradientBrush();
                        greenColor.StartPoint = new Point(0.5, 0);
                        greenColor.EndPoint = new Point(0.5, 1);
                        greenColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        greenColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        greenColor.GradientStops.Add(new GradientStop(Colors.Green, 0.33));
                        greenColor.GradientStops.Add(new GradientStop(Colors.Green, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = greenColor;
                        break;
                    case (int)VcaAssignColorType.BrownColor:
                        LinearGradientBrush brownColour = new LinearGradientBrush();
                        brownColour.StartPoint = new Point(0.5, 0);
                        brownColour.EndPoint = new Point(0.5, 1);
                        brownColour.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        brownColour.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        brownColour.GradientStops.Add(new GradientStop(Colors.Brown, 0.33));
                        brownColour.GradientStops.Add(new GradientStop(Colors.Brown, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = brownColour;
                        break;
                    case (int)VcaAssignColorType.BlueColor:
                        LinearGradientBrush blueColor = new LinearGradientBrush();
                        blueColor.StartPoint = new Point(0.5, 0);
                        blueColor.EndPoint = new Point(0.5, 1);
                        blueColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        blueColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        blueColor.GradientStops.Add(new GradientStop(Colors.Blue, 0.33));
                        blueColor.GradientStops.Add(new GradientStop(Colors.Blue, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = blueColor;
                        break;
                    case (int)VcaAssignColorType.PinkColor:
                        LinearGradientBrush pinkColor = new LinearGradientBrush();
                        pinkColor.StartPoint = new Point(0.5, 0);
                        pinkColor.EndPoint = new Point(0.5, 1);
                        pinkColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        pinkColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        pinkColor.GradientStops.Add(new GradientStop(Colors.Pink, 0.33));
                        pinkColor.GradientStops.Add(new GradientStop(Colors.Pink, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = pinkColor;
                        break;
                    // The PurpleColor case fills its middle band with Colors.BlueViolet.
                    case (int)VcaAssignColorType.PurpleColor:
                        LinearGradientBrush purpleColor = new LinearGradientBrush();
                        purpleColor.StartPoint = new Point(0.5, 0);
                        purpleColor.EndPoint = new Point(0.5, 1);
                        purpleColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        purpleColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        purpleColor.GradientStops.Add(new GradientStop(Colors.BlueViolet, 0.33));
                        purpleColor.GradientStops.Add(new GradientStop(Colors.BlueViolet, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = purpleColor;
                        break;
                    case (int)VcaAssignColorType.MagentaColor:
                        LinearGradientBrush magentaColor = new LinearGradientBrush();
                        magentaColor.StartPoint = new Point(0.5, 0);
                        magentaColor.EndPoint = new Point(0.5, 1);
                        magentaColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        magentaColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        magentaColor.GradientStops.Add(new GradientStop(Colors.Magenta, 0.33));
                        magentaColor.GradientStops.Add(new GradientStop(Colors.Magenta, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = magentaColor;
                        break;
                    case (int)VcaAssignColorType.CyanColor:
                        LinearGradientBrush cyanColor = new LinearGradientBrush();
                        cyanColor.StartPoint = new Point(0.5, 0);
                        cyanColor.EndPoint = new Point(0.5, 1);
                        cyanColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        cyanColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        cyanColor.GradientStops.Add(new GradientStop(Colors.Cyan, 0.33));
                        cyanColor.GradientStops.Add(new GradientStop(Colors.Cyan, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = cyanColor;
                        break;
                    // The LightGreenColour case uses Colors.LimeGreen for the band, with white
                    // text.
                    case (int)VcaAssignColorType.LightGreenColour:
                        LinearGradientBrush lightGreenColor = new LinearGradientBrush();
                        lightGreenColor.StartPoint = new Point(0.5, 0);
                        lightGreenColor.EndPoint = new Point(0.5, 1);
                        lightGreenColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        lightGreenColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        lightGreenColor.GradientStops.Add(new GradientStop(Colors.LimeGreen, 0.33));
                        lightGreenColor.GradientStops.Add(new GradientStop(Colors.LimeGreen, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = lightGreenColor;
                        break;
                    // The VIBlueColor case uses Colors.LightSteelBlue for the band and switches
                    // the text to black for contrast on the pale fill.
                    case (int)VcaAssignColorType.VIBlueColor:
                        LinearGradientBrush veryLightBlueColor = new LinearGradientBrush();
                        veryLightBlueColor.StartPoint = new Point(0.5, 0);
                        veryLightBlueColor.EndPoint = new Point(0.5, 1);
                        veryLightBlueColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        veryLightBlueColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        veryLightBlueColor.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 0.33));
                        veryLightBlueColor.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = veryLightBlueColor;
                        break;
                    case (int)VcaAssignColorType.VILemonColour:
                        LinearGradientBrush lightLemonColor = new LinearGradientBrush();
                        lightLemonColor.StartPoint = new Point(0.5, 0);
                        lightLemonColor.EndPoint = new Point(0.5, 1);
                        lightLemonColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        lightLemonColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        lightLemonColor.GradientStops.Add(new GradientStop(Colors.LemonChiffon, 0.33));
                        lightLemonColor.GradientStops.Add(new GradientStop(Colors.LemonChiffon, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = lightLemonColor;
                        break;
                    // The VIGreenColour case uses Colors.DarkOliveGreen for the band, so its text
                    // is white.
                    case (int)VcaAssignColorType.VIGreenColour:
                        LinearGradientBrush veryLightGreenColor = new LinearGradientBrush();
                        veryLightGreenColor.StartPoint = new Point(0.5, 0);
                        veryLightGreenColor.EndPoint = new Point(0.5, 1);
                        veryLightGreenColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        veryLightGreenColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        veryLightGreenColor.GradientStops.Add(new GradientStop(Colors.DarkOliveGreen, 0.33));
                        veryLightGreenColor.GradientStops.Add(new GradientStop(Colors.DarkOliveGreen, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = veryLightGreenColor;
                        break;
                    // The OrangeColour case uses Colors.OrangeRed for the band, with white text.
                    case (int)VcaAssignColorType.OrangeColour:
                        LinearGradientBrush  lightOrangeColor = new LinearGradientBrush();
                        lightOrangeColor.StartPoint = new Point(0.5, 0);
                        lightOrangeColor.EndPoint = new Point(0.5, 1);
                        lightOrangeColor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        lightOrangeColor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        lightOrangeColor.GradientStops.Add(new GradientStop(Colors.OrangeRed, 0.33));
                        lightOrangeColor.GradientStops.Add(new GradientStop(Colors.OrangeRed, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = lightOrangeColor;
                        break;
                    // The Salmon case uses Colors.IndianRed for the band, with white text.
                    case (int)VcaAssignColorType.Salmon:
                        LinearGradientBrush  vLightSalmon = new LinearGradientBrush();
                        vLightSalmon.StartPoint = new Point(0.5, 0);
                        vLightSalmon.EndPoint = new Point(0.5, 1);
                        vLightSalmon.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        vLightSalmon.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        vLightSalmon.GradientStops.Add(new GradientStop(Colors.IndianRed, 0.33));
                        vLightSalmon.GradientStops.Add(new GradientStop(Colors.IndianRed, 0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        AssignButton.Fill = vLightSalmon;
                        break;
                    // The VILightBlue case uses Colors.LightSkyBlue for the band, with black text.
                    case (int)VcaAssignColorType.VILightBlue:
                        LinearGradientBrush lightBlue = new LinearGradientBrush();
                        lightBlue.StartPoint = new Point(0.5, 0);
                        lightBlue.EndPoint = new Point(0.5, 1);
                        lightBlue.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        lightBlue.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        lightBlue.GradientStops.Add(new GradientStop(Colors.LightSkyBlue, 0.33));
                        lightBlue.GradientStops.Add(new GradientStop(Colors.LightSkyBlue, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = lightBlue;
                        break;
                    // The LightGray case is the only matched case whose edges are not black. It
                    // uses DarkSlateGray at offsets 0 and 1 and DarkGray for the middle band, and
                    // it pairs this with black text.
                    case (int)VcaAssignColorType.LightGray:
                        LinearGradientBrush LightGray = new LinearGradientBrush();
                        LightGray.StartPoint = new Point(0.5, 0);
                        LightGray.EndPoint = new Point(0.5, 1);
                        LightGray.GradientStops.Add(new GradientStop(Colors.DarkSlateGray, 0));
                        LightGray.GradientStops.Add(new GradientStop(Colors.DarkSlateGray, 1));
                        LightGray.GradientStops.Add(new GradientStop(Colors.DarkGray, 0.33));
                        LightGray.GradientStops.Add(new GradientStop(Colors.DarkGray, 0.66));
                        Title.Foreground = Brushes.Black;
                        AssignMent.Foreground = Brushes.Black;
                        AssignButton.Fill = LightGray;
                        break;
                    // This branch handles any integer that matches no case, for example the
                    // constructor's 255 if no enum member has that value. It gives the button an
                    // empty, all-black look.
                    default:
                        LinearGradientBrush backcolor = new LinearGradientBrush();
                        backcolor.StartPoint = new Point(0.5, 0);
                        backcolor.EndPoint = new Point(0.5, 1);
                        backcolor.GradientStops.Add(new GradientStop(Colors.Black, 0));
                        backcolor.GradientStops.Add(new GradientStop(Colors.Black, 1));
                        // All four stops are black, so the gradient is visually a solid black
                        // fill. The brush is still built with the same four offsets as the
                        // coloured cases.
                        backcolor.GradientStops.Add(new GradientStop(Colors.Black,  0.33));
                        backcolor.GradientStops.Add(new GradientStop(Colors.Black,  0.66));
                        Title.Foreground = Brushes.White;
                        AssignMent.Foreground = Brushes.White;
                        // This is the only branch of the switch that changes the text itself. Any
                        // assignment text set earlier is lost, so callers that want text on an
                        // unmatched type must set AssignMentText after SetType.
                        AssignMent.Text = string.Empty;
                        AssignButton.Fill = backcolor;
                        break;
                }
            }
        }

        /// <summary>
        /// Set property for Width
        /// </summary>
        public double SetWidth
        {
            // Like SetHeight, this sizes only the AssignButton shape and leaves the UserControl's
            // own Width unchanged.
            get { return AssignButton.Width; }
            set { AssignButton.Width = value; }
        }

        /// <summary>
        /// Set property for Type text
        /// </summary>
        public string Titletext
        {
            // This is a direct pass-through to the Title element's Text. Unlike the assignment
            // text, no branch of SetType clears it, so the title survives every colour change.
            get { return Title.Text; }
            set { Title.Text = value; }
        }
    }
}
