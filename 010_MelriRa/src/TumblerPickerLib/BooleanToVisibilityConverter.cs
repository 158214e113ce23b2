/*
 * Converts a bool to Visible or Hidden; any non-null parameter inverts the mapping, so false
 * becomes Visible.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace TumblerPickerLib
{
    public class BooleanToVisibilityConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden still reserves layout space, and a non-bool value throws on the cast.
            return (((bool)value == true && parameter == null) || ((bool)value == false && parameter != null)) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
