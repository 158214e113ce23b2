/*
 * Casts the bound value to XmlNode and returns its Value string after a Replace call. Both
 * directions do the same, so ConvertBack also expects an XmlNode, and a null node or null Value
 * throws.
 */
namespace EcoIndependentWindows
{
    using System;
    using System.Windows.Data;
    using System.Xml;

    [ValueConversion(typeof(XmlNode), typeof(XmlNode))]
    public class KeyValueConverter : IValueConverter
    {
         public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((XmlNode)value).Value.Replace(" ", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((XmlNode)value).Value.Replace(" ", " ");
        }
    }

   
}
