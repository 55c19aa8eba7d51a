// Stand-in for Syncfusion.Maui.Picker's styling parts: text style, selection view, column header and footer views, and the picker enums.
namespace Syncfusion.Maui.Picker
{
	public enum PickerMode
	{
		Default,
		Dialog,
		RelativeDialog
	}

	public enum PickerTextDisplayMode
	{
		Default,
		Fade,
		Shrink,
		FadeAndShrink
	}

	public enum PickerTimeFormat
	{
		HH_mm,
		hh_mm_tt,
		h_mm_tt,
		H_mm
	}

	/// <summary>
	/// These style parts only hold values, because the stub pickers draw no columns, selection
	/// band, headers or footer. Syncfusion's pickers style all of those with them.
	/// </summary>
	public class PickerTextStyle : BindableObject
	{
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(PickerTextStyle));

		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create(nameof(FontSize), typeof(double), typeof(PickerTextStyle), 14d);

		public static readonly BindableProperty FontFamilyProperty =
			BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(PickerTextStyle));

		public static readonly BindableProperty FontAttributesProperty =
			BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(PickerTextStyle), FontAttributes.None);

		public Color TextColor
		{
			get => (Color)GetValue(TextColorProperty);
			set => SetValue(TextColorProperty, value);
		}

		public double FontSize
		{
			get => (double)GetValue(FontSizeProperty);
			set => SetValue(FontSizeProperty, value);
		}

		public string FontFamily
		{
			get => (string)GetValue(FontFamilyProperty);
			set => SetValue(FontFamilyProperty, value);
		}

		public FontAttributes FontAttributes
		{
			get => (FontAttributes)GetValue(FontAttributesProperty);
			set => SetValue(FontAttributesProperty, value);
		}
	}

	/// <summary>The band that marks the selected row.</summary>
	public class PickerSelectionView : BindableObject
	{
		public static readonly BindableProperty BackgroundProperty =
			BindableProperty.Create(nameof(Background), typeof(Brush), typeof(PickerSelectionView));

		public static readonly BindableProperty StrokeProperty =
			BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(PickerSelectionView));

		public Brush Background
		{
			get => (Brush)GetValue(BackgroundProperty);
			set => SetValue(BackgroundProperty, value);
		}

		public Color Stroke
		{
			get => (Color)GetValue(StrokeProperty);
			set => SetValue(StrokeProperty, value);
		}
	}

	public class PickerColumnHeaderView : BindableObject
	{
		public static readonly BindableProperty BackgroundProperty =
			BindableProperty.Create(nameof(Background), typeof(Brush), typeof(PickerColumnHeaderView));

		public static readonly BindableProperty TextStyleProperty =
			BindableProperty.Create(nameof(TextStyle), typeof(PickerTextStyle), typeof(PickerColumnHeaderView));

		public Brush Background
		{
			get => (Brush)GetValue(BackgroundProperty);
			set => SetValue(BackgroundProperty, value);
		}

		public PickerTextStyle TextStyle
		{
			get => (PickerTextStyle)GetValue(TextStyleProperty);
			set => SetValue(TextStyleProperty, value);
		}
	}

	public class DatePickerColumnHeaderView : PickerColumnHeaderView
	{
	}

	public class TimePickerColumnHeaderView : PickerColumnHeaderView
	{
		public static readonly BindableProperty MeridiemHeaderTextProperty =
			BindableProperty.Create(nameof(MeridiemHeaderText), typeof(string), typeof(TimePickerColumnHeaderView), "AM/PM");

		public string MeridiemHeaderText
		{
			get => (string)GetValue(MeridiemHeaderTextProperty);
			set => SetValue(MeridiemHeaderTextProperty, value);
		}
	}

	/// <summary>The dialog's footer: its OK and cancel buttons.</summary>
	public class PickerFooterView : BindableObject
	{
		public static readonly BindableProperty BackgroundProperty =
			BindableProperty.Create(nameof(Background), typeof(Brush), typeof(PickerFooterView));

		public static readonly BindableProperty TextStyleProperty =
			BindableProperty.Create(nameof(TextStyle), typeof(PickerTextStyle), typeof(PickerFooterView));

		/// <summary>
		/// Of the footer's values only CancelButtonText is read, as the prompt's cancel label.
		/// ShowOkButton, Height, Background and TextStyle change nothing, where Syncfusion's footer
		/// shows or hides its OK button and sizes and styles itself by them.
		/// </summary>
		public static readonly BindableProperty ShowOkButtonProperty =
			BindableProperty.Create(nameof(ShowOkButton), typeof(bool), typeof(PickerFooterView), true);

		public static readonly BindableProperty CancelButtonTextProperty =
			BindableProperty.Create(nameof(CancelButtonText), typeof(string), typeof(PickerFooterView), "Cancel");

		public static readonly BindableProperty HeightProperty =
			BindableProperty.Create(nameof(Height), typeof(double), typeof(PickerFooterView), 0d);

		public Brush Background
		{
			get => (Brush)GetValue(BackgroundProperty);
			set => SetValue(BackgroundProperty, value);
		}

		public PickerTextStyle TextStyle
		{
			get => (PickerTextStyle)GetValue(TextStyleProperty);
			set => SetValue(TextStyleProperty, value);
		}

		public bool ShowOkButton
		{
			get => (bool)GetValue(ShowOkButtonProperty);
			set => SetValue(ShowOkButtonProperty, value);
		}

		public string CancelButtonText
		{
			get => (string)GetValue(CancelButtonTextProperty);
			set => SetValue(CancelButtonTextProperty, value);
		}

		public double Height
		{
			get => (double)GetValue(HeightProperty);
			set => SetValue(HeightProperty, value);
		}
	}
}
