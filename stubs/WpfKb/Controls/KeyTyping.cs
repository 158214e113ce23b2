// Stand-in for the key sending of the WpfKb touch keyboard library: types text into, and presses
// Backspace and Enter on, an input element, as the physical keyboard would.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace WpfKb.Controls
{
    internal static class KeyTyping
    {
        /// <summary>A key button that leaves the keyboard focus where it is.</summary>
        public static ButtonBase KeyButton(string caption, RoutedEventHandler click)
        {
            Button button = new Button { Content = caption, Focusable = false, FontSize = 20, Margin = new Thickness(2) };
            button.Click += click;
            return button;
        }

        public static void Type(IInputElement target, string text)
        {
            if (target != null)
            {
                TextCompositionManager.StartComposition(new TextComposition(InputManager.Current, target, text));
            }
        }

        public static void Backspace(IInputElement target)
        {
            if (target != null && EditingCommands.Backspace.CanExecute(null, target))
            {
                EditingCommands.Backspace.Execute(null, target);
            }
        }

        /// <summary>Raises the key's down and up events on the target, for the handlers that watch them.</summary>
        public static void Press(IInputElement target, Key key)
        {
            DependencyObject element = target as DependencyObject;
            PresentationSource source = element == null ? null : PresentationSource.FromDependencyObject(element);
            if (source == null)
            {
                return;
            }
            target.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, key) { RoutedEvent = Keyboard.KeyDownEvent });
            target.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, key) { RoutedEvent = Keyboard.KeyUpEvent });
        }
    }
}
