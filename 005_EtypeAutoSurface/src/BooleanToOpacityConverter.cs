/*
 * Maps a bound boolean to an opacity, 1.0 for true and a dimmed 0.4 for false; any other value,
 * including null, passes through unchanged, and converting back is refused.
 */
using System;
using System.Windows.Data;

namespace Etype_AutoSurface
{
    public class BooleanToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return (bool)value ? 1d : 0.4;
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
