using System;
using System.Globalization;
using SyreRa.Components.Resources;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
	/// <summary>
	/// BoolToConfirmationImageSourceConvertor.
	/// Convert boolean to apropriate image
	/// </summary>
	public class BoolToConfirmationImageSourceConvertor : IValueConverter
    {
		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null and non-bool values count as false and show the unconfirmed image.
			if (value is true)
				return AppResources.Confirmed_Image;
			else
				return AppResources.Unconfirmed_Image;
		}

		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only; a write-back throws.
			throw new NotImplementedException();
		}
	}
}
