/*
 * Holds the fill color and the main color that a secondary annotation toolbar binds to. It raises
 * PropertyChanged only when an assigned value differs from the stored one.
 */
using Microsoft.Maui.Graphics;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
	internal class SecondaryAnnotationToolbarViewModel : INotifyPropertyChanged
	{
		private Color? fillColor;

		private Color? color;

		public Color? FillColor
		{
			get => fillColor;
			set
			{
				if (fillColor != value)
				{
					fillColor = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FillColor)));
				}
			}
		}

		public Color? Color
		{
			get => color;
			set
			{
				if (color != value)
				{
					color = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Color)));
				}
			}
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		public SecondaryAnnotationToolbarViewModel()
		{
			// Both colors start transparent rather than null, so bindings read a concrete color
			// before any assignment.
			fillColor = Colors.Transparent;
			color = Colors.Transparent;
		}
	}
}
