/*
 * Builds an automation id by appending an int value to a string ConverterParameter, so prefix
 * "Row" with index 3 gives "Row3". Any other input gives an empty string.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
	public class IndexToAutomationIdConverter : IValueConverter
    {
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			int index;
			string idPrefix;

			if (value is int && (idPrefix = (parameter as string)) != null) {
				index = (int)value;
				return string.Format ("{0}{1}", idPrefix, index);
			} else {
				return string.Empty;
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
