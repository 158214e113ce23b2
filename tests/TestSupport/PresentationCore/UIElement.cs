// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks (System.Windows,
// System.Windows.Input): only the types that the tested code paths touch at run time.
using System.Windows.Media;

namespace System.Windows
{
    public partial class UIElement : Visual
    {
        public Visibility Visibility { get; set; }

        protected internal virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
        }
    }

    public partial class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class GiveFeedbackEventArgs : RoutedEventArgs
    {
    }

    public class ContentElement : DependencyObject
    {
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// No input languages but the one the system runs in.
    /// </summary>
    public sealed partial class InputLanguageManager
    {
        public static InputLanguageManager Current { get; } = new InputLanguageManager();

        public Collections.IEnumerable AvailableInputLanguages
        {
            get { return new[] { Globalization.CultureInfo.CurrentCulture }; }
        }
    }

    public sealed class Cursor : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
