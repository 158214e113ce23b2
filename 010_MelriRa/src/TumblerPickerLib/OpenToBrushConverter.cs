/*
 * Maps an open flag to a brush: black when true, transparent when false, so the fill shows only
 * while open.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TumblerPickerLib
{
    public class OpenToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? Brushes.Black : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
