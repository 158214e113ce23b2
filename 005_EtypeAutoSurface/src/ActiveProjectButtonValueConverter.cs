/*
 * Turns a boolean active flag into the brush for a project button: blue when true, a fixed opaque
 * ARGB colour when false. It converts in one direction only.
 */
using System;
using System.Windows.Data;
using System.Xml;

namespace Etype_AutoSurface {

    [ValueConversion(typeof(XmlNode), typeof(XmlNode))]
    public class ActiveProjectButtonValueConverter : IValueConverter {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The value must be a boxed bool; null or any other type makes this cast throw.
            bool isActive = (bool)value;

            if (isActive) {
                return new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Colors.Blue);
            }
            else {
                return new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(255, 31, 31, 31));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}
