using System;
using System.Globalization;
using System.IO;
using Microsoft.Maui.Controls;



namespace SyreRa.Components.Converters
{
	/// <summary>
	/// BytesToImageSourceConverter.
	/// Convert array of bytes to image source
	/// </summary>
	public class BytesToImageSourceConverter:IValueConverter
	{
		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			var imageAttachBytes = value as byte[];

			return imageAttachBytes == null ? null : ImageSource.FromStream (() => new MemoryStream(imageAttachBytes));
		}

		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException ();
		}
	}
}
