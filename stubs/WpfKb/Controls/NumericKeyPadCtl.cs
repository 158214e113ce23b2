// Stand-in for WpfKb.Controls.NumericKeyPadCtl (WpfKb touch keyboard library): a pad of digit keys
// and Backspace that types into KbTextBox (or the focused element when none is set). While
// TextHighlight is on, the box's text is selected, so the next digit replaces it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WpfKb.Controls
{
    public class NumericKeyPadCtl : UserControl
    {
        private static readonly string[] Keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "", "0", "Back" };

        private TextBox kbTextBox;
        private bool textHighlight;

        public NumericKeyPadCtl()
        {
            UniformGrid pad = new UniformGrid { Columns = 3 };
            foreach (string key in Keys)
            {
                if (key.Length == 0)
                {
                    pad.Children.Add(new Border());
                }
                else
                {
                    ButtonBase button = KeyTyping.KeyButton(key, KeyClick);
                    button.MinWidth = 60;
                    button.MinHeight = 60;
                    pad.Children.Add(button);
                }
            }
            Content = pad;
        }

        /// <summary>The box that the keys type into.</summary>
        public TextBox KbTextBox
        {
            get { return kbTextBox; }
            set
            {
                kbTextBox = value;
                ShowHighlight();
            }
        }

        /// <summary>When true the whole text of KbTextBox is selected, and the next key replaces it.</summary>
        public bool TextHighlight
        {
            get { return textHighlight; }
            set
            {
                textHighlight = value;
                ShowHighlight();
            }
        }

        /// <summary>The text of KbTextBox.</summary>
        public string Text
        {
            get { return kbTextBox == null ? string.Empty : kbTextBox.Text; }
            set
            {
                if (kbTextBox != null)
                {
                    kbTextBox.Text = value ?? string.Empty;
                    ShowHighlight();
                }
            }
        }

        private void ShowHighlight()
        {
            if (kbTextBox == null)
            {
                return;
            }
            if (textHighlight)
            {
                kbTextBox.SelectAll();
            }
            else
            {
                kbTextBox.Select(kbTextBox.Text.Length, 0);
            }
        }

        private void KeyClick(object sender, RoutedEventArgs e)
        {
            IInputElement target = kbTextBox ?? Keyboard.FocusedElement;
            string key = (string)((ButtonBase)sender).Content;
            if (key == "Back")
            {
                KeyTyping.Backspace(target);
            }
            else
            {
                KeyTyping.Type(target, key);
            }
            textHighlight = false;
        }
    }
}
