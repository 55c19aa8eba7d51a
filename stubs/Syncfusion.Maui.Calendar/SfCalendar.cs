// Stand-in for Syncfusion.Maui.Calendar's SfCalendar: shows the month of DisplayDate as day buttons, keeps the selection by its mode and raises Tapped.
using System.Collections.ObjectModel;
using System.Globalization;

namespace Syncfusion.Maui.Calendar
{
	/// <summary>
	/// A tap on a selectable day first updates the selection (Single: that day; Multiple: toggles
	/// it; Range: starts a range, or ends the open one) and then raises Tapped with the day.
	/// </summary>
	public class SfCalendar : ContentView
	{
		public static readonly BindableProperty DisplayDateProperty =
			BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today, BindingMode.TwoWay,
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).Build());

		public static readonly BindableProperty SelectionModeProperty =
			BindableProperty.Create(nameof(SelectionMode), typeof(CalendarSelectionMode), typeof(SfCalendar), CalendarSelectionMode.Single);

		public static readonly BindableProperty SelectedDatesProperty =
			BindableProperty.Create(nameof(SelectedDates), typeof(ObservableCollection<DateTime>), typeof(SfCalendar),
				defaultValueCreator: _ => new ObservableCollection<DateTime>(),
				propertyChanged: (bindable, oldValue, newValue) => ((SfCalendar)bindable).OnSelectedDatesChanged(
					(ObservableCollection<DateTime>)oldValue, (ObservableCollection<DateTime>)newValue));

		public static readonly BindableProperty SelectedDateRangeProperty =
			BindableProperty.Create(nameof(SelectedDateRange), typeof(CalendarDateRange), typeof(SfCalendar), null, BindingMode.TwoWay,
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).ShowSelection());

		public static readonly BindableProperty SelectableDayPredicateProperty =
			BindableProperty.Create(nameof(SelectableDayPredicate), typeof(Func<DateTime, bool>), typeof(SfCalendar),
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).Build());

		public static readonly BindableProperty MonthViewProperty =
			BindableProperty.Create(nameof(MonthView), typeof(CalendarMonthView), typeof(SfCalendar),
				defaultValueCreator: _ => new CalendarMonthView(),
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).Build());

		public static readonly BindableProperty HeaderViewProperty =
			BindableProperty.Create(nameof(HeaderView), typeof(CalendarHeaderView), typeof(SfCalendar),
				defaultValueCreator: _ => new CalendarHeaderView(),
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).Build());

		public static readonly BindableProperty CanToggleDaySelectionProperty =
			BindableProperty.Create(nameof(CanToggleDaySelection), typeof(bool), typeof(SfCalendar), false);

		public static readonly BindableProperty ShowTrailingAndLeadingDatesProperty =
			BindableProperty.Create(nameof(ShowTrailingAndLeadingDates), typeof(bool), typeof(SfCalendar), true,
				propertyChanged: (bindable, _, _) => ((SfCalendar)bindable).Build());

		/// <summary>
		/// NavigationDirection is never read in this stub, and months change only through the
		/// header arrows; Syncfusion's SfCalendar swipes between months in this direction.
		/// </summary>
		public static readonly BindableProperty NavigationDirectionProperty =
			BindableProperty.Create(nameof(NavigationDirection), typeof(CalendarNavigationDirection), typeof(SfCalendar), CalendarNavigationDirection.Horizontal);

		/// <summary>
		/// This brush and the three below are stored but never used, so today and the selection get
		/// no background here, unlike Syncfusion's SfCalendar, which paints them.
		/// </summary>
		public static readonly BindableProperty TodayHighlightBrushProperty =
			BindableProperty.Create(nameof(TodayHighlightBrush), typeof(Brush), typeof(SfCalendar));

		public static readonly BindableProperty SelectionBackgroundProperty =
			BindableProperty.Create(nameof(SelectionBackground), typeof(Brush), typeof(SfCalendar));

		public static readonly BindableProperty StartRangeSelectionBackgroundProperty =
			BindableProperty.Create(nameof(StartRangeSelectionBackground), typeof(Brush), typeof(SfCalendar));

		public static readonly BindableProperty EndRangeSelectionBackgroundProperty =
			BindableProperty.Create(nameof(EndRangeSelectionBackground), typeof(Brush), typeof(SfCalendar));

		private readonly Label _selectionLabel = new();

		public event EventHandler<CalendarTappedEventArgs> Tapped;

		public SfCalendar()
		{
			SelectedDates.CollectionChanged += OnSelectedDatesCollectionChanged;
			Build();
		}

		public DateTime DisplayDate
		{
			get => (DateTime)GetValue(DisplayDateProperty);
			set => SetValue(DisplayDateProperty, value);
		}

		public CalendarSelectionMode SelectionMode
		{
			get => (CalendarSelectionMode)GetValue(SelectionModeProperty);
			set => SetValue(SelectionModeProperty, value);
		}

		public ObservableCollection<DateTime> SelectedDates
		{
			get => (ObservableCollection<DateTime>)GetValue(SelectedDatesProperty);
			set => SetValue(SelectedDatesProperty, value);
		}

		public CalendarDateRange SelectedDateRange
		{
			get => (CalendarDateRange)GetValue(SelectedDateRangeProperty);
			set => SetValue(SelectedDateRangeProperty, value);
		}

		public Func<DateTime, bool> SelectableDayPredicate
		{
			get => (Func<DateTime, bool>)GetValue(SelectableDayPredicateProperty);
			set => SetValue(SelectableDayPredicateProperty, value);
		}

		public CalendarMonthView MonthView
		{
			get => (CalendarMonthView)GetValue(MonthViewProperty);
			set => SetValue(MonthViewProperty, value);
		}

		public CalendarHeaderView HeaderView
		{
			get => (CalendarHeaderView)GetValue(HeaderViewProperty);
			set => SetValue(HeaderViewProperty, value);
		}

		public bool CanToggleDaySelection
		{
			get => (bool)GetValue(CanToggleDaySelectionProperty);
			set => SetValue(CanToggleDaySelectionProperty, value);
		}

		public bool ShowTrailingAndLeadingDates
		{
			get => (bool)GetValue(ShowTrailingAndLeadingDatesProperty);
			set => SetValue(ShowTrailingAndLeadingDatesProperty, value);
		}

		public CalendarNavigationDirection NavigationDirection
		{
			get => (CalendarNavigationDirection)GetValue(NavigationDirectionProperty);
			set => SetValue(NavigationDirectionProperty, value);
		}

		public Brush TodayHighlightBrush
		{
			get => (Brush)GetValue(TodayHighlightBrushProperty);
			set => SetValue(TodayHighlightBrushProperty, value);
		}

		public Brush SelectionBackground
		{
			get => (Brush)GetValue(SelectionBackgroundProperty);
			set => SetValue(SelectionBackgroundProperty, value);
		}

		public Brush StartRangeSelectionBackground
		{
			get => (Brush)GetValue(StartRangeSelectionBackgroundProperty);
			set => SetValue(StartRangeSelectionBackgroundProperty, value);
		}

		public Brush EndRangeSelectionBackground
		{
			get => (Brush)GetValue(EndRangeSelectionBackgroundProperty);
			set => SetValue(EndRangeSelectionBackgroundProperty, value);
		}

		private void Tap(DateTime date)
		{
			switch (SelectionMode)
			{
				case CalendarSelectionMode.Range:
					var range = SelectedDateRange;
					SelectedDateRange = range?.StartDate is { } start && range.EndDate == null
						? new CalendarDateRange(date < start ? date : start, date < start ? start : date)
						: new CalendarDateRange(date, null);
					break;
				case CalendarSelectionMode.Multiple:
					if (!SelectedDates.Remove(date)) SelectedDates.Add(date);
					break;
				// Single mode keeps its one day in SelectedDates here, whereas Syncfusion's
				// SfCalendar holds it in SelectedDate and uses SelectedDates in Multiple mode.
				default:
					var deselect = CanToggleDaySelection && SelectedDates.Count == 1 && SelectedDates[0] == date;
					SelectedDates.Clear();
					if (!deselect) SelectedDates.Add(date);
					break;
			}
			Tapped?.Invoke(this, new CalendarTappedEventArgs(date));
		}

		/// <summary>Lays out the shown month: title with arrows, weekday names, one button a day, the selection.</summary>
		private void Build()
		{
			var monthView = MonthView ?? new CalendarMonthView();
			var first = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
			var layout = new VerticalStackLayout();

			var title = new HorizontalStackLayout { Spacing = 8 };
			var arrows = HeaderView?.ShowNavigationArrows == true;
			if (arrows) title.Add(NavigationButton("<", first.AddMonths(-1)));
			title.Add(StyledLabel(first.ToString("MMMM yyyy", CultureInfo.CurrentCulture), HeaderView?.TextStyle));
			if (arrows) title.Add(NavigationButton(">", first.AddMonths(1)));
			layout.Add(title);

			var days = new Grid();
			for (var column = 0; column < 7; column++)
			{
				days.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
				var day = (DayOfWeek)(((int)monthView.FirstDayOfWeek + column) % 7);
				days.Add(StyledLabel(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)day], monthView.HeaderView?.TextStyle), column, 0);
			}

			var offset = ((int)first.DayOfWeek - (int)monthView.FirstDayOfWeek + 7) % 7;
			var gridStart = first.AddDays(-offset);
			for (var cell = 0; cell < 42; cell++)
			{
				var date = gridStart.AddDays(cell);
				if (date.Month != first.Month && !ShowTrailingAndLeadingDates) continue;
				var button = new Button
				{
					Text = date.Day.ToString(CultureInfo.CurrentCulture),
					IsEnabled = SelectableDayPredicate?.Invoke(date) ?? true,
				};
				var style = date == DateTime.Today ? monthView.TodayTextStyle ?? monthView.TextStyle : monthView.TextStyle;
				if (style?.TextColor != null) button.TextColor = style.TextColor;
				if (style != null) button.FontSize = style.FontSize;
				button.Clicked += (_, _) => Tap(date);
				days.Add(button, cell % 7, cell / 7 + 1);
			}
			layout.Add(days);
			// The selection shows only as this line of text under the grid, while Syncfusion's
			// calendar marks the selected days themselves.
			layout.Add(_selectionLabel);
			Content = layout;
			ShowSelection();
		}

		private Button NavigationButton(string text, DateTime month)
		{
			var button = new Button { Text = text };
			button.Clicked += (_, _) => DisplayDate = month;
			return button;
		}

		private static Label StyledLabel(string text, CalendarTextStyle style)
		{
			var label = new Label { Text = text };
			if (style?.TextColor != null) label.TextColor = style.TextColor;
			if (style != null) label.FontSize = style.FontSize;
			return label;
		}

		private void ShowSelection()
		{
			_selectionLabel.Text = SelectionMode == CalendarSelectionMode.Range
				? SelectedDateRange is { StartDate: { } start } range
					? $"Selected: {start:d} - {(range.EndDate is { } end ? end.ToString("d") : "...")}"
					: "Selected: none"
				: SelectedDates?.Count > 0
					? "Selected: " + string.Join(", ", SelectedDates.Select(d => d.ToString("d")))
					: "Selected: none";
		}

		private void OnSelectedDatesChanged(ObservableCollection<DateTime> oldDates, ObservableCollection<DateTime> newDates)
		{
			if (oldDates != null) oldDates.CollectionChanged -= OnSelectedDatesCollectionChanged;
			if (newDates != null) newDates.CollectionChanged += OnSelectedDatesCollectionChanged;
			ShowSelection();
		}

		private void OnSelectedDatesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => ShowSelection();
	}
}
