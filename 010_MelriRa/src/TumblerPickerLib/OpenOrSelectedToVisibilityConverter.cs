/*
 * Shows a tumbler entry while the tumbler is open, or when its index equals the TumblerData's
 * SelectedValueIndex; otherwise it is Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TumblerPickerLib
{
    public class OpenOrSelectedToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings must supply, in order, the TumblerData, the open flag as bool and the item
            // index as int; the casts on the last two throw on other types.
            TumblerData tumblerData = values[0] as TumblerData;
            bool itemOpen = (bool)values[1];
            int index = (int)values[2];

            return (itemOpen || (tumblerData != null && index == tumblerData.SelectedValueIndex)) ? Visibility.Visible : Visibility.Hidden; ;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
