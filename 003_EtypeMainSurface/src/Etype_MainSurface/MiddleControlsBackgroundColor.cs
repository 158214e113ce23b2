/*
 * Turns a bound boolean into the middle controls' background brush: magenta for true and slate
 * gray for false. ConvertBack throws NotImplementedException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace Etype_MainSurface
{
    public class MiddleControlsBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing a null or non-bool value here throws.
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
