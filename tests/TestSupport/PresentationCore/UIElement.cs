// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks (System.Windows,
// System.Windows.Input): only the types that the tested code paths touch at run time.
using System.Windows.Media;

namespace System.Windows
{
    public class UIElement : Visual
    {
        public Visibility Visibility { get; set; }

        protected internal virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
        }
    }

    public class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public sealed class GiveFeedbackEventArgs : RoutedEventArgs
    {
    }

    public class ContentElement : DependencyObject
    {
    }
}

namespace System.Windows.Input
{
    public sealed class Cursor : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
