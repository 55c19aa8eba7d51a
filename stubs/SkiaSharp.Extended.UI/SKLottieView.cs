// Stand-in for SkiaSharp.Extended.UI's SKLottieView and SKFileLottieImageSource: a view holding the Lottie animation file it plays and how often it repeats.
using System.ComponentModel;
using System.Globalization;

namespace SkiaSharp.Extended.UI.Controls
{
	[TypeConverter(typeof(SKLottieImageSourceConverter))]
	public abstract class SKLottieImageSource : Element
	{
	}

	public class SKFileLottieImageSource : SKLottieImageSource
	{
		public static readonly BindableProperty FileProperty =
			BindableProperty.Create(nameof(File), typeof(string), typeof(SKFileLottieImageSource));

		public string File
		{
			get => (string)GetValue(FileProperty);
			set => SetValue(FileProperty, value);
		}

		public override string ToString() => File ?? "";
	}

	/// <summary>Lets XAML name an animation file as plain text.</summary>
	public class SKLottieImageSourceConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			=> value is string file && !string.IsNullOrWhiteSpace(file) ? new SKFileLottieImageSource { File = file } : null;
	}

	public class SKLottieView : View
	{
		public static readonly BindableProperty SourceProperty =
			BindableProperty.Create(nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView));

		/// <summary>How many times the animation repeats after its first run; -1 repeats for ever.</summary>
		public static readonly BindableProperty RepeatCountProperty =
			BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

		public SKLottieImageSource Source
		{
			get => (SKLottieImageSource)GetValue(SourceProperty);
			set => SetValue(SourceProperty, value);
		}

		public int RepeatCount
		{
			get => (int)GetValue(RepeatCountProperty);
			set => SetValue(RepeatCountProperty, value);
		}
	}
}
