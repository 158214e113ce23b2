/*
 * Turns a boolean binding value into the background brush for a bottom control: magenta when true,
 * slate gray when false. Converting a brush back to a boolean is not supported and throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Etype_MainSurface
{

    public class BottomControlsBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; a null or any other type makes this cast throw
            // instead of falling back to gray.
            bool ActiveBottom = (bool)value;

            if (ActiveBottom) // true, should highlight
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
