using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
	/// <summary>
	/// Use this converter in xaml binding to check value's when debugging.
	/// </summary>
	public class BreakDebugConverter : IValueConverter
    {
		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Breaks only when a debugger is attached, so the converter passes the value through
			// unchanged in normal runs.
			if (Debugger.IsAttached)
				Debugger.Break ();

			return value;
		}

		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Same check on the write-back path, so both directions can be inspected.
			if (Debugger.IsAttached)
				Debugger.Break ();

			return value;
		}
	}
}
