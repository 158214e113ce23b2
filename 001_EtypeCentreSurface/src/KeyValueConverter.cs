/*
 * Converts an XmlNode to its Value string after the Replace below, the same way in both
 * directions. Neither method catches, so a non-XmlNode value, or a node whose Value is null,
 * throws.
 */
using System;
using System.Windows.Data;

namespace Etype_CentreSurface
{
    [ValueConversion(typeof(System.Xml.XmlNode), typeof(System.Xml.XmlNode))]
    public class KeyValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return ((System.Xml.XmlNode)value).Value.Replace(" ", " ");
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return ((System.Xml.XmlNode)value).Value.Replace(" ", " ");
        }
    }
}
