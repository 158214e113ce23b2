/*
 * Lets a style or XAML attach an ICommand to an element through two attached properties: a
 * right-button release on a UIElement or a text change in a TextBox runs it. Setting a property
 * fires its change callback, which hooks or unhooks a static event handler. That handler reads the
 * current command back from the element and executes it with a null parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Etype_CentreSurface
{
    //Attach these using a syle template
    public static class ClickBehavior
    {
        /// <summary>
        /// These Get/Set pairs, named after the registered property names, let XAML and style
        /// setters use ClickBehavior.RightClick and ClickBehavior.TextChanged.
        /// </summary>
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
        /// Registered with a null default and a change callback; the callback, not the stored
        /// value, decides whether the event handler is attached.
        /// </summary>
        public static DependencyProperty RightClickCommandProperty
            = DependencyProperty.RegisterAttached("RightClick",
                typeof(ICommand), typeof(ClickBehavior),
                  new FrameworkPropertyMetadata((ICommand)null,
                      new PropertyChangedCallback(RightClickChanged)));

        public static DependencyProperty TextChangedCommandProperty
            = DependencyProperty.RegisterAttached("TextChanged",
                typeof(ICommand), typeof(ClickBehavior),
                  new FrameworkPropertyMetadata((ICommand)null,
                      new PropertyChangedCallback(TextCngd)));

        /// <summary>
        /// Runs on each right-button release on an element whose RightClick is set; CanExecute is
        /// not consulted before Execute.
        /// </summary>
        private static void element_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            ICommand command = (ICommand)element.GetValue(ClickBehavior.RightClickCommandProperty);
            command.Execute(null);
        }

        /// <summary>
        /// The command is read without a null check; clearing the TextChanged property
        /// unhooks this handler, so it only runs while a non-null command is attached.
        /// </summary>
        private static void element_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox element = sender as TextBox;
            ICommand command = (ICommand)element.GetValue(ClickBehavior.TextChangedCommandProperty);
            command.Execute(null);
        }

        /// <summary>
        /// Only a change between null and a command adds or removes the handler. Swapping one
        /// command for another leaves the single handler in place, and it reads the new command at
        /// the next event. Targets that are not UIElements are ignored.
        /// </summary>
        private static void RightClickChanged(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            UIElement element = target as UIElement;

            if (element != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.MouseRightButtonUp += new MouseButtonEventHandler(element_MouseRightButtonUp);
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.MouseRightButtonUp -= new MouseButtonEventHandler(element_MouseRightButtonUp);
                }
            }
        }

        private static void TextCngd(DependencyObject target,
         DependencyPropertyChangedEventArgs e)
        {
            // Setting TextChanged on anything other than a TextBox does nothing.
            TextBox element = target as TextBox;

            if (element != null)
            {
                // The handler is added only on the change from null to a command and removed only
                // on the change back to null, so one handler runs for each text change.
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.TextChanged += new TextChangedEventHandler(element_TextChanged);
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.TextChanged -= new TextChangedEventHandler(element_TextChanged);
                }
            }
        }
    }
}
