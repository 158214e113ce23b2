/*
 * Value converter for WPF bindings that turns a boolean into a brush: true gives magenta and false
 * gives slate gray, while converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace Etype_MainSurface
{
    public class TopControlsBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the value is null or not a bool.
            if((bool)value == true)
                return Brushes.Magenta;
            else
                return Brushes.SlateGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
