/*
 * Chooses a style from a bound XmlNode. A Value of exactly "Folder" yields
 * ChannelsSetupWndIW.Folderstyle, and any other value yields Touchstyle. The null assert is
 * checked only in debug builds, and a non-XmlNode value throws on the cast. ConvertBack returns
 * null.
 */
namespace EcoIndependentWindows
{
	using System;
	using System.Diagnostics;
	using System.Windows;
	using System.Windows.Data;
	using System.Xml;

	public class TouchTextStylConverterChannels : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Debug.Assert(value != null, "value is null.");
			if (((XmlNode)value).Value == "Folder")
			{
				return ChannelsSetupWndIW.Folderstyle;
			}
			else
			{
				return ChannelsSetupWndIW.Touchstyle;				
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}

		#endregion
	}
}
