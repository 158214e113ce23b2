/*
 * Converts a bound boolean into a brush: dark green when true, an opaque near-black grey (RGB 31,
 * 31, 31) when false; converting back is refused.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml;

namespace Etype_AutoSurface
{
    [ValueConversion(typeof(XmlNode), typeof(XmlNode))]
    public class ActiveButtonValueConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a bool, so the binding
            // source must supply a bool.
            bool active = (bool)value;
            if (active)
                return Brushes.DarkGreen;
            else
                return new SolidColorBrush(Color.FromArgb(255, 31, 31, 31));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
