/*
 * Lets XAML attach an ICommand to a right mouse button release on any UIElement, or to text
 * changes in a TextBox. Setting either attached property runs a change callback that subscribes
 * one shared static handler to the element's event. Clearing the property back to null removes
 * that handler. When the event fires, the handler reads the command currently stored on the sender
 * and executes it with a null parameter. Because the command is read at event time, replacing one
 * non-null command with another needs no resubscription.
 */
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace Etype_AutoSurface
{

    public static class ClickBehavior
    {
        /// <summary>
        /// The registered name "RightClick" matches the GetRightClick and SetRightClick accessors,
        /// which is how XAML resolves the attached property.
        /// </summary>
        public static DependencyProperty RightClickCommandProperty =
            DependencyProperty.RegisterAttached(
            "RightClick",
            typeof(ICommand),
            typeof(ClickBehavior),
            new FrameworkPropertyMetadata(null,
            new PropertyChangedCallback(RightClickChanged)));

        /// <summary>
        /// Registered as "TextChanged" so that it pairs with the GetTextChanged and SetTextChanged
        /// accessors.
        /// </summary>
        public static DependencyProperty TextChangedCommandProperty =
            DependencyProperty.RegisterAttached(
            "TextChanged",
            typeof(ICommand),
            typeof(ClickBehavior),
            new FrameworkPropertyMetadata(null,
            new PropertyChangedCallback(TextCngd)));

        public static ICommand GetRightClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(RightClickCommandProperty);
        }

        public static ICommand GetTextChanged(DependencyObject target)
        {
            return (ICommand)target.GetValue(TextChangedCommandProperty);
        }


        public static void SetRightClick(DependencyObject target, ICommand value)
        {
            target.SetValue(RightClickCommandProperty, value);
        }

        public static void SetTextChanged(DependencyObject target, ICommand value)
        {
            target.SetValue(TextChangedCommandProperty, value);
        }

        /// <summary>
        /// The handler is subscribed only while the property holds a command, so the lookup below
        /// finds a non-null value.
        /// </summary>
        static void element_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement element = (UIElement)sender;

            ICommand command =
                (ICommand)element.GetValue(RightClickCommandProperty);

            command.Execute(null);

        }

        static void element_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Only TextBox instances are ever subscribed, so this cast finds a TextBox.
            System.Windows.Controls.TextBox element = sender as System.Windows.Controls.TextBox;

            var command = (ICommand)element.GetValue(TextChangedCommandProperty);

            command.Execute(null);
        }

        /// <summary>
        /// Targets that are not UIElements are ignored. Only the null-to-command and
        /// command-to-null transitions change the subscription, which keeps the handler attached
        /// exactly once when one command replaces another.
        /// </summary>
        private static void RightClickChanged(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            UIElement element = target as UIElement;

            if (element != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.MouseRightButtonUp += element_MouseRightButtonUp;
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.MouseRightButtonUp -= element_MouseRightButtonUp;
                }
            }
        }

        /// <summary>
        /// Only TextBox targets are wired; subscribes on the null-to-non-null transition and
        /// unsubscribes on non-null-to-null.
        /// </summary>
        private static void TextCngd(DependencyObject target,
           DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.TextBox element = target as System.Windows.Controls.TextBox;

            if (element != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.TextChanged += element_TextChanged;
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.TextChanged -= element_TextChanged;
                }
            }
        }
    }


}
