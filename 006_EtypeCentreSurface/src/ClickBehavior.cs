/*
 * Defines two attached properties, RightClick and TextChanged, that bind an ICommand to an
 * element's right-button release or a TextBox's text change. Setting a property from null to a
 * command hooks a static handler on the element, and clearing it back to null unhooks it. Each
 * time the event fires, the handler reads the property's current value and executes it with a null
 * parameter, without checking CanExecute.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;


namespace Etype_CentreSurface
{
    public static class ClickBehavior
    {
        //--------------------------Command RightClickProperty--------------------------------------//
        public static ICommand GetRightClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(RightClickCommandProperty);
        }

        public static void SetRightClick(DependencyObject target, ICommand value)
        {
            target.SetValue(RightClickCommandProperty, value);
        }

        public static DependencyProperty RightClickCommandProperty =
            DependencyProperty.RegisterAttached("RightClick",
            typeof(ICommand), typeof(ClickBehavior), new FrameworkPropertyMetadata((ICommand)null, RightClickChanged));

        private static void RightClickChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UIElement uielement = target as UIElement;
            if (uielement != null)
            {
                // Swapping one command for another hooks nothing new, since the existing handler
                // already reads the current value; targets that are not UIElements are ignored.
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    uielement.MouseRightButtonUp += new MouseButtonEventHandler(element_MouseRightButtonUp);
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    // Removing a freshly created delegate works because delegates to the same
                    // static method compare equal.
                    uielement.MouseRightButtonUp -= new MouseButtonEventHandler(element_MouseRightButtonUp);
                }
            }
        }

        private static void element_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender is the element the handler was hooked on, so the command read here is the
            // one currently set on it.
            ICommand command = (ICommand)(sender as UIElement).GetValue(RightClickCommandProperty);
            command.Execute(null);
        }
        //------------------------------TextChanged---------------------------------------//

        public static ICommand GetTextChanged(DependencyObject target)
        {
            return (ICommand)target.GetValue(TextChangedCommandProperty);
        }

        public static void SetTextChanged(DependencyObject target, ICommand value)
        {
            target.SetValue(TextChangedCommandProperty, value);
        }

        public static DependencyProperty TextChangedCommandProperty =
            DependencyProperty.RegisterAttached("TextChanged",
            typeof(ICommand), typeof(ClickBehavior), new FrameworkPropertyMetadata((ICommand)null, TextCngd));


        private static void TextCngd(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            TextBox textbox = target as TextBox;
            if (textbox != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    // Only TextBox targets are hooked; on any other element the value is stored
                    // but never executed.
                    textbox.TextChanged += element_TextChanged;
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    textbox.TextChanged -= element_TextChanged;
                }
            }


        }


        private static void element_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reads the command from the TextBox that raised the event, so each box runs its own
            // command.
            ICommand command = (ICommand)(sender as TextBox).GetValue(TextChangedCommandProperty);
            command.Execute(null);
        }
    }
}
