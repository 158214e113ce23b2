/*
 * Converts a bound bool to Visibility. True gives Visible and false gives Collapsed. Null or a
 * non-bool makes the cast throw, which is caught and also gives Collapsed. Converting back always
 * throws.
 */
namespace EcoIndependentWindows
{
	using System;
	using System.Windows;
	using System.Windows.Data;

	public class DeleteModeBoolToVisibility : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				bool showbool = (bool)value;
				if (showbool)
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
			catch
			{
				return Visibility.Collapsed;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
