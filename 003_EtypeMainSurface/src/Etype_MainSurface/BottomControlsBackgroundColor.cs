/*
 * Converts a bound boolean into the bottom controls' background brush: true gives magenta and
 * false gives slate gray. Converting back is not supported and throws.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace Etype_MainSurface
{
    public class BottomControlsBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value makes this unboxing cast throw.
            if ((bool)value)
            {
                return Brushes.Magenta;
            }
            else
            {
                return Brushes.SlateGray;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
