// Stand-in for Syncfusion.Maui.Sliders' SfSlider with its track and thumb styles: a value kept within its range and on its steps.
namespace Syncfusion.Maui.Sliders
{
	public enum SliderOrientation
	{
		Horizontal,
		Vertical
	}

	public class SliderTrackStyle : BindableObject
	{
		public static readonly BindableProperty ActiveFillProperty =
			BindableProperty.Create(nameof(ActiveFill), typeof(Brush), typeof(SliderTrackStyle));

		public static readonly BindableProperty InactiveFillProperty =
			BindableProperty.Create(nameof(InactiveFill), typeof(Brush), typeof(SliderTrackStyle));

		public static readonly BindableProperty ActiveSizeProperty =
			BindableProperty.Create(nameof(ActiveSize), typeof(double), typeof(SliderTrackStyle), 8d);

		public static readonly BindableProperty InactiveSizeProperty =
			BindableProperty.Create(nameof(InactiveSize), typeof(double), typeof(SliderTrackStyle), 8d);

		public Brush ActiveFill
		{
			get => (Brush)GetValue(ActiveFillProperty);
			set => SetValue(ActiveFillProperty, value);
		}

		public Brush InactiveFill
		{
			get => (Brush)GetValue(InactiveFillProperty);
			set => SetValue(InactiveFillProperty, value);
		}

		public double ActiveSize
		{
			get => (double)GetValue(ActiveSizeProperty);
			set => SetValue(ActiveSizeProperty, value);
		}

		public double InactiveSize
		{
			get => (double)GetValue(InactiveSizeProperty);
			set => SetValue(InactiveSizeProperty, value);
		}
	}

	public class SliderThumbStyle : BindableObject
	{
		public static readonly BindableProperty FillProperty =
			BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(SliderThumbStyle));

		public static readonly BindableProperty StrokeProperty =
			BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SliderThumbStyle));

		public Brush Fill
		{
			get => (Brush)GetValue(FillProperty);
			set => SetValue(FillProperty, value);
		}

		public Brush Stroke
		{
			get => (Brush)GetValue(StrokeProperty);
			set => SetValue(StrokeProperty, value);
		}
	}

	/// <summary>A slider: its value stays between Minimum and Maximum, on a multiple of StepSize when one is set.</summary>
	public class SfSlider : ContentView
	{
		public static readonly BindableProperty MinimumProperty =
			BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfSlider), 0d,
				propertyChanged: (bindable, _, _) => ((SfSlider)bindable).CoerceValue(ValueProperty));

		public static readonly BindableProperty MaximumProperty =
			BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfSlider), 1d,
				propertyChanged: (bindable, _, _) => ((SfSlider)bindable).CoerceValue(ValueProperty));

		public static readonly BindableProperty StepSizeProperty =
			BindableProperty.Create(nameof(StepSize), typeof(double), typeof(SfSlider), 0d);

		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create(nameof(Value), typeof(double), typeof(SfSlider), 0d, BindingMode.TwoWay,
				coerceValue: (bindable, value) => ((SfSlider)bindable).Snap((double)value));

		/// <summary>
		/// No track or thumb is drawn and nothing can be dragged, so Value changes only when set.
		/// Syncfusion's slider draws and lays out its track and thumb from Orientation, TrackStyle
		/// and ThumbStyle, which here are only stored.
		/// </summary>
		public static readonly BindableProperty OrientationProperty =
			BindableProperty.Create(nameof(Orientation), typeof(SliderOrientation), typeof(SfSlider), SliderOrientation.Horizontal);

		public static readonly BindableProperty TrackStyleProperty =
			BindableProperty.Create(nameof(TrackStyle), typeof(SliderTrackStyle), typeof(SfSlider),
				defaultValueCreator: _ => new SliderTrackStyle());

		public static readonly BindableProperty ThumbStyleProperty =
			BindableProperty.Create(nameof(ThumbStyle), typeof(SliderThumbStyle), typeof(SfSlider),
				defaultValueCreator: _ => new SliderThumbStyle());

		public double Minimum
		{
			get => (double)GetValue(MinimumProperty);
			set => SetValue(MinimumProperty, value);
		}

		public double Maximum
		{
			get => (double)GetValue(MaximumProperty);
			set => SetValue(MaximumProperty, value);
		}

		public double StepSize
		{
			get => (double)GetValue(StepSizeProperty);
			set => SetValue(StepSizeProperty, value);
		}

		public double Value
		{
			get => (double)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		public SliderOrientation Orientation
		{
			get => (SliderOrientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		public SliderTrackStyle TrackStyle
		{
			get => (SliderTrackStyle)GetValue(TrackStyleProperty);
			set => SetValue(TrackStyleProperty, value);
		}

		public SliderThumbStyle ThumbStyle
		{
			get => (SliderThumbStyle)GetValue(ThumbStyleProperty);
			set => SetValue(ThumbStyleProperty, value);
		}

		private double Snap(double value)
		{
			if (StepSize > 0) value = Minimum + Math.Round((value - Minimum) / StepSize) * StepSize;
			return Math.Clamp(value, Minimum, Math.Max(Minimum, Maximum));
		}
	}
}
