/*
 * Turns a bool binding value into a WPF Visibility. True shows the element. False, or any value
 * that fails the cast, collapses it so it takes no layout space.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Etype_CentreSurface
{
    public class DeleteModeBoolToVisibility : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing a null or non-bool value throws here, and the catch below turns that
                // into Collapsed.
                bool mode = (bool)value;
                if (mode == true)
                    return System.Windows.Visibility.Visible;

                else
                    return System.Windows.Visibility.Collapsed;
            }
            catch
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
