/*
 * A user control that shows a string in its NameText element, keeping the string in a dependency
 * property so bindings and styles can set it.
 */
namespace Etype_MainSurface
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class SizableTextControl : UserControl
    {
        /// <summary>
        /// Registered under the wrapper's name Text_Value with a null default; each change is
        /// copied into NameText by OnTextValueChanged.
        /// </summary>
        public static readonly DependencyProperty Text_Property = DependencyProperty.Register("Text_Value", typeof(string), typeof(SizableTextControl), new PropertyMetadata(null, OnTextValueChanged));

        public SizableTextControl()
        {
            this.InitializeComponent();
        }

        private static void OnTextValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SizableTextControl)d).NameText.Text = (string)e.NewValue;
        }

        public string Text_Value
        {
            get
            {
                return (string)this.GetValue(Text_Property);
            }

            set
            {
                this.SetValue(Text_Property, value);
                // Also copies the value when SetValue sees no change and skips the callback.
                NameText.Text = value;
            }
        }
    }
}
