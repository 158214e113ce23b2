/*
 * WPF value converter that maps a Boolean to Visibility: true gives Visible and false gives
 * Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Etype_CentreSurface
{
    public class DeleteModeBoolToVisibility : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-Boolean value fails the cast, so it falls to the catch and also yields
            // Collapsed.
            try
            {
                if ((Boolean)value == true)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Conversion runs one way only, so a binding that writes a value back ends here with an
        /// exception.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
