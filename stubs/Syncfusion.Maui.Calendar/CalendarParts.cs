// Stand-in for Syncfusion.Maui.Calendar's parts: date range, text style, header and month views, tap arguments and the calendar enums.
namespace Syncfusion.Maui.Calendar
{
	public enum CalendarSelectionMode
	{
		Single,
		Multiple,
		Range
	}

	public enum CalendarNavigationDirection
	{
		Horizontal,
		Vertical
	}

	public class CalendarDateRange
	{
		public CalendarDateRange(DateTime? startDate, DateTime? endDate)
		{
			StartDate = startDate;
			EndDate = endDate;
		}

		public DateTime? StartDate { get; }
		public DateTime? EndDate { get; }
	}

	public class CalendarTappedEventArgs : EventArgs
	{
		public CalendarTappedEventArgs(DateTime date) => Date = date;

		public DateTime Date { get; }
	}

	public class CalendarTextStyle : BindableObject
	{
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CalendarTextStyle));

		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CalendarTextStyle), 14d);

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
	}

	/// <summary>The calendar's title bar: the month it shows and the arrows to the next and previous.</summary>
	public class CalendarHeaderView : BindableObject
	{
		public static readonly BindableProperty TextStyleProperty =
			BindableProperty.Create(nameof(TextStyle), typeof(CalendarTextStyle), typeof(CalendarHeaderView));

		public static readonly BindableProperty ShowNavigationArrowsProperty =
			BindableProperty.Create(nameof(ShowNavigationArrows), typeof(bool), typeof(CalendarHeaderView), false);

		public CalendarTextStyle TextStyle
		{
			get => (CalendarTextStyle)GetValue(TextStyleProperty);
			set => SetValue(TextStyleProperty, value);
		}

		public bool ShowNavigationArrows
		{
			get => (bool)GetValue(ShowNavigationArrowsProperty);
			set => SetValue(ShowNavigationArrowsProperty, value);
		}
	}

	/// <summary>The row of weekday names above the month's days.</summary>
	public class CalendarMonthHeaderView : BindableObject
	{
		public static readonly BindableProperty TextStyleProperty =
			BindableProperty.Create(nameof(TextStyle), typeof(CalendarTextStyle), typeof(CalendarMonthHeaderView));

		public CalendarTextStyle TextStyle
		{
			get => (CalendarTextStyle)GetValue(TextStyleProperty);
			set => SetValue(TextStyleProperty, value);
		}
	}

	/// <summary>
	/// These are plain properties with no change notice, so a calendar rebuilds only when its whole
	/// MonthView is replaced, unlike Syncfusion's CalendarMonthView, whose settings are bindable
	/// properties.
	/// </summary>
	public class CalendarMonthView : BindableObject
	{
		public DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Sunday;
		public List<DayOfWeek> WeekendDays { get; set; } = new() { DayOfWeek.Saturday, DayOfWeek.Sunday };
		public CalendarTextStyle TextStyle { get; set; }
		public CalendarTextStyle TodayTextStyle { get; set; }
		public CalendarTextStyle SelectionTextStyle { get; set; }
		public CalendarMonthHeaderView HeaderView { get; set; }
	}
}
