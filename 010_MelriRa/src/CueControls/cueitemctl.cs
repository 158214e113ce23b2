/*
 * Draws a single cue entry whose strip and number backgrounds follow CueColour and whose name and
 * number text follow CueForeground. Each colour is a dependency property with a change callback
 * that replaces the brushes on the named XAML elements, so a binding or setter repaints the
 * control at once. The constructor applies the same colours that the metadata declares as
 * defaults, because callbacks do not run for default values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace CueControls
{
    /// <summary>
    /// Interaction logic for CueItemCtl.xaml
    /// </summary>
    public partial class CueItemCtl : UserControl
    {
        /// <summary>
        /// Registered with default 1 and no change callback, so setting it does not itself change
        /// any element in this class.
        /// </summary>
        public static readonly DependencyProperty CueFieldWidthProperty =
            DependencyProperty.Register("CueFieldWidth", typeof(int), typeof(CueItemCtl), new PropertyMetadata(1));

        readonly Color _defaultCueColour = System.Windows.Media.Colors.DarkBlue;
        readonly Color _defaultTextColour = System.Windows.Media.Colors.White;

        public CueItemCtl()
        {
            InitializeComponent();
            // Default values never raise the change callbacks, so the brushes are set here to
            // match the DarkBlue and White metadata defaults.
            CueStrip.Background = new SolidColorBrush(_defaultCueColour);
            cuenum.Background = new SolidColorBrush(_defaultCueColour);

            CueNameTxt.Foreground = new SolidColorBrush(_defaultTextColour);
            CueNumTxt.Foreground = new SolidColorBrush(_defaultTextColour);
        }

        // properties
        // CueFieldWidth - the width of the cue number field 
        public int CueFieldWidth
        {
            get
            {
                return (int)(GetValue(CueFieldWidthProperty));
            }
            set
            {
                SetValue(CueFieldWidthProperty, value);
            }
        }

        //* CueColour
        public static readonly DependencyProperty CueColourProperty =
            DependencyProperty.Register("CueColour", typeof(Color), typeof(CueItemCtl), new UIPropertyMetadata(System.Windows.Media.Colors.DarkBlue, OnCueColourPropertyChanged));

        public System.Windows.Media.Color CueColour
        {
            get
            {
                return (Color)(GetValue(CueColourProperty));
            }
            set
            {
                SetValue(CueColourProperty, value);
            }
        }

        static void OnCueColourPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CueItemCtl me = (CueItemCtl)sender;
            // Each element gets a new brush on every change rather than sharing or mutating one.
            me.CueStrip.Background = new SolidColorBrush(me.CueColour);
            me.cuenum.Background = new SolidColorBrush(me.CueColour);
		}

        //* CueForeground
        public static readonly DependencyProperty CueForegroundProperty =
            DependencyProperty.Register("CueForeground", typeof(Color), typeof(CueItemCtl), new UIPropertyMetadata(System.Windows.Media.Colors.White, OnCueForegroundPropertyChanged));

        public System.Windows.Media.Color CueForeground
        {
            get
            {
                return (Color)(GetValue(CueForegroundProperty));
            }
            set
            {
                SetValue(CueForegroundProperty, value);
            }
        }

        static void OnCueForegroundPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CueItemCtl me = (CueItemCtl)sender;
            // Same pattern as the background callback, applied to the name and number text
            // foregrounds.
            me.CueNameTxt.Foreground = new SolidColorBrush(me.CueForeground);
            me.CueNumTxt.Foreground = new SolidColorBrush(me.CueForeground);
        }
    }
}
