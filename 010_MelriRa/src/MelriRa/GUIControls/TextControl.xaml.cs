/*
 * Displays a text value and uses a smaller font size as the text gets longer, stepping from 16
 * down to 12. The TextValue_Value setter and the property-changed callback apply the same length
 * rule, so the size follows the text whether it comes from code, a binding or a style. The chosen
 * size goes to FontSizeValue_Value, whose setter also keeps a field copy.
 */
namespace MelriRa.GUIControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TextControl.xaml
    /// </summary>
    public partial class TextControl : UserControl
    {
        /// <summary>
        /// Field copies of the two property values. 18 is only this field's starting value; the
        /// registered FontSizeValue property itself defaults to 0.
        /// </summary>
        private int fontsizevalue = 18;
        private string textvalue = "";
        public TextControl()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty FontSizeValue_Property =
                    DependencyProperty.Register(nameof(FontSizeValue_Value), (typeof(int)), (typeof(TextControl)));
        public int FontSizeValue_Value
        {
            get
            {
                return (int)this.GetValue(FontSizeValue_Property);
            }
            set
            {
                this.SetValue(FontSizeValue_Property, value);
                this.fontsizevalue = value;
            }
        }

        public static readonly DependencyProperty TextValue_Property =
                    DependencyProperty.Register(nameof(TextValue_Value), (typeof(string)), (typeof(TextControl)),
                        new PropertyMetadata(null, OnTextValueChanged));

        // Applies the same length rule as the setter when the value is set by a binding or style.
        private static void OnTextValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TextControl)d;
            control.textvalue = (string)e.NewValue;
            // Null text counts as length 0. Up to 7 characters gives 16, 8 to 9 gives 14, 10 to 13
            // gives 13, and 14 or more gives 12. For example, a 9-character text gets 14 and a
            // 14-character text gets 12.
            int length = control.textvalue?.Length ?? 0;
            if (length > 7 && length <= 9)
                control.FontSizeValue_Value = 14;
            else if (length > 9 && length <= 13)
                control.FontSizeValue_Value = 13;
            else if (length > 13)
                control.FontSizeValue_Value = 12;
            else
                control.FontSizeValue_Value = 16;
        }
        public string TextValue_Value
        {
            get
            {
                return (string)this.GetValue(TextValue_Property);
            }
            set
            {
                this.textvalue = value;
                // For null text every lifted comparison is false, so it falls through to 16, which
                // matches the callback's result for length 0.
                if (this.textvalue?.Length > 7 && this.textvalue?.Length <= 9)
                    this.FontSizeValue_Value = 14;
                else if (this.textvalue?.Length > 9 && this.textvalue?.Length <= 13)
                    this.FontSizeValue_Value = 13;
                else if (this.textvalue?.Length > 13)
                    this.FontSizeValue_Value = 12;
                else
                    this.FontSizeValue_Value = 16;

                // SetValue comes last. When the text really changes, it raises OnTextValueChanged,
                // which works out the same size again, so the font size is written twice.
                this.SetValue(TextValue_Property, value);
            }
        }
    }
}
