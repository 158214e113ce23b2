/*
 * Shows typed digits in a borderless strip docked just above the bottom of the central screen, and
 * reports when entry is committed or cleared. Callers assign NumberPadString; an 'E' in the string
 * commits the entry and raises NumberPadAction with Enter, while ClearString and the exit button
 * raise Clear. The buffer is static and Factory returns a single window, so all callers share one
 * entry. When the window becomes visible with text, a storyboard slides it up from below the
 * screen edge.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    public class NumberPadEventArgs : EventArgs
    {
        public NumberPadDisplay.PadAction Command { get; set; }
    }

    public partial class NumberPadDisplay : Window
    {
        public enum PadAction
        {
            Clear = 0,
            Enter = 1,
        }

        /// <summary>
        /// Longest string kept while typing; a longer input without the enter character loses its
        /// first character.
        /// </summary>
        private const Int32 MaxLength = 9;
        private const Char EnterChar = 'E';
        private static NumberPadDisplay instance;

        private Storyboard _slideUpStoryboard;
        /// <summary>
        /// Static, so it is shared by every instance and is null until first assigned.
        /// </summary>
        private static string _numberPadString;

        public event EventHandler<NumberPadEventArgs> NumberPadAction;

        private NumberPadDisplay(CentreSurfaceDm dm)
        {
            InitializeComponent();

            Width = BaseObject.CentralScreenWidth;
            // Naiad consoles get a fixed 50 px height; other console types keep the height set in
            // the XAML.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Naiad)
            {
                Height = 50;
            }

            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MyDeviceManager = dm;
            // Rests 5 px above the bottom of the central screen.
            Top = App.CentralTop + BaseObject.CentralScrenHeight - Height - 5;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            DoubleAnimation anim1 = new DoubleAnimation();
            // Slides from 5 px below the bottom edge to the resting Top over 300 ms.
            anim1.From = App.CentralTop + BaseObject.CentralScrenHeight + 5;
            anim1.To = App.CentralTop + BaseObject.CentralScrenHeight - Height - 5;
            anim1.Duration = new Duration(TimeSpan.FromMilliseconds(300));
            anim1.AccelerationRatio = 0.1;

            _slideUpStoryboard = new Storyboard();
            _slideUpStoryboard.Children.Add(anim1);
            // Targets the window through its own Name; Begin(this) supplies the name scope.
            Storyboard.SetTargetName(anim1, Name);
            Storyboard.SetTargetProperty(anim1, new PropertyPath(TopProperty));

            IsVisibleChanged += Window_IsVisiblityChanged;
        }

        public string NumberPadString
        {
            get { return _numberPadString; }
            set
            {
                Topmost = true;
                _numberPadString = value;
                // Expects a non-null value, since Length is read directly. Above nine characters
                // and not ending in 'E', the buffer keeps nine characters from the second onward,
                // so "1234567890" becomes "234567890". A string ending in 'E' is left long so the
                // commit still happens.
                if (_numberPadString.Length > MaxLength)
                {
                    if (_numberPadString.Substring(_numberPadString.Length - 1, 1) != EnterChar.ToString())
                        _numberPadString = _numberPadString.Substring(1, MaxLength);
                }
                if (_numberPadString.Length > 0)
                {
                    //Check for exit
                    if (_numberPadString.Contains(EnterChar))
                    {
                        // Trim strips 'E' only from the ends, so "42E" leaves "42" for handlers to
                        // read through NumberPadString when Enter is raised. The window collapses
                        // only after the handlers return, and the on-screen text is not updated.
                        _numberPadString = _numberPadString.Trim(EnterChar);
                        NumberPadEventArgs s = new NumberPadEventArgs();
                        s.Command = NumberPadDisplay.PadAction.Enter;
                        OnNumberPadEvent(s);
                        Visibility = Visibility.Collapsed;
                        return;
                    }
                    NumberPadText.Text = _numberPadString;
                    Show();
                    Topmost = true;
                }
                else
                {
                    // An empty string clears the display and collapses the window.
                    NumberPadText.Text = string.Empty;
                    Visibility = Visibility.Collapsed;
                }
            }
        }

        public static NumberPadDisplay Factory(CentreSurfaceDm dm)
        {
            return instance ?? (instance = new NumberPadDisplay(dm));
        }

        private CentreSurfaceDm MyDeviceManager { get; set; }

        public void ClearString()
        {
            // Hides the window, then assigns an empty string, which collapses it. Clear is raised
            // only after the buffer is empty.
            Visibility = Visibility.Hidden;
            NumberPadString = string.Empty;
            NumberPadText.Text = string.Empty;
            NumberPadEventArgs s = new NumberPadEventArgs();
            s.Command = NumberPadDisplay.PadAction.Clear;

            OnNumberPadEvent(s);
        }

        protected virtual void OnNumberPadEvent(NumberPadEventArgs e)
        {
            // Copying the delegate means a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler<NumberPadEventArgs> handler = NumberPadAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Window_IsVisiblityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The slide runs only when there is text and the window is now Visible, but focus and
            // activation are requested on every visibility change, including hiding.
            if (_numberPadString.Length > 0 && Visibility == Visibility.Visible)
            {
                _slideUpStoryboard.Begin(this);
            }
            Topmost = true;
            Focus();
            this.Activate();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearString();
        }
    }
}
