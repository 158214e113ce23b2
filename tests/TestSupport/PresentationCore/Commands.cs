// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks (System.Windows.Input):
// the command manager that the view-models' commands and can-execute flags call. No buttons are
// bound, so there is nothing to requery.
namespace System.Windows.Input
{
    public sealed class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, EventArgs.Empty);
        }
    }
}
