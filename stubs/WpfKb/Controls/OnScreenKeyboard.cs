// Stand-in for WpfKb.Controls.OnScreenKeyboard (WpfKb touch keyboard library): a QWERTY keyboard
// of touch keys (one-shot Shift, Space, Backspace, Enter) that types into the focused element.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WpfKb.Controls
{
    public class OnScreenKeyboard : UserControl
    {
        private static readonly string[] Rows = { "1234567890", "qwertyuiop", "asdfghjkl", "zxcvbnm-." };

        private readonly ToggleButton shift = new ToggleButton { Content = "Shift", Focusable = false, FontSize = 20, Margin = new Thickness(2) };

        public OnScreenKeyboard()
        {
            Grid keys = new Grid();
            for (int row = 0; row <= Rows.Length; row++)
            {
                keys.RowDefinitions.Add(new RowDefinition());
            }
            for (int row = 0; row < Rows.Length; row++)
            {
                UniformGrid line = new UniformGrid { Rows = 1 };
                foreach (char letter in Rows[row])
                {
                    line.Children.Add(KeyTyping.KeyButton(letter.ToString(), LetterClick));
                }
                Grid.SetRow(line, row);
                keys.Children.Add(line);
            }

            UniformGrid bottom = new UniformGrid { Rows = 1 };
            bottom.Children.Add(shift);
            bottom.Children.Add(KeyTyping.KeyButton("Space", (s, e) => KeyTyping.Type(Keyboard.FocusedElement, " ")));
            bottom.Children.Add(KeyTyping.KeyButton("Back", (s, e) => KeyTyping.Backspace(Keyboard.FocusedElement)));
            bottom.Children.Add(KeyTyping.KeyButton("Enter", (s, e) => KeyTyping.Press(Keyboard.FocusedElement, Key.Return)));
            Grid.SetRow(bottom, Rows.Length);
            keys.Children.Add(bottom);
            Content = keys;
        }

        private void LetterClick(object sender, RoutedEventArgs e)
        {
            string letter = (string)((ButtonBase)sender).Content;
            if (shift.IsChecked == true)
            {
                letter = letter.ToUpperInvariant();
                shift.IsChecked = false;
            }
            KeyTyping.Type(Keyboard.FocusedElement, letter);
        }
    }
}
