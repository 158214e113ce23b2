/*
 * Shows a string in the NameText element and exposes it as a dependency property so it can be
 * bound or styled; each property change reaches NameText through the static change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace Etype_MainSurface
{
    /// <summary>
    /// SizableTextControl.xaml の相互作用ロジック
    /// </summary>
    public partial class SizableTextControl : UserControl
    {
        /// <summary>
        /// The default is null, so NameText keeps its XAML text until a value is set.
        /// </summary>
        public static readonly DependencyProperty Text_Property = DependencyProperty.Register("Text_Value", typeof(string),
                                                        typeof(SizableTextControl), new PropertyMetadata(null, OnText_ValueChanged));

        /// <summary>
        /// The cast holds because the property is registered with this class as owner; bindings
        /// reach here without calling the setter.
        /// </summary>
        private static void OnText_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SizableTextControl)d).NameText.Text = (string)e.NewValue;
        }

        public SizableTextControl()
        {
            InitializeComponent();
        }

        public string Text_Value
        {
            get { return (string)GetValue(Text_Property); }
            set
            {
                SetValue(Text_Property, value);
                NameText.Text = value;
            }
        }
    }
}
