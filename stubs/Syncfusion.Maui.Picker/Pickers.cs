// Stand-in for Syncfusion.Maui.Picker's SfDatePicker and SfTimePicker: they keep their selection and, opened in dialog mode, ask for a value through MAUI's page prompt and raise OK or cancel.
using System.Globalization;

namespace Syncfusion.Maui.Picker
{
	/// <summary>
	/// What the date and time pickers share: opening, the dialog, its events and its styling parts.
	/// Setting IsOpen shows the dialog on the current window's page; its answer becomes the
	/// selection and raises OkButtonClicked, and dismissing it raises CancelButtonClicked.
	/// </summary>
	public abstract class PickerBase : ContentView
	{
		/// <summary>
		/// Setting IsOpen to false does not close a prompt that is already showing, while in
		/// Syncfusion it closes the picker's popup.
		/// </summary>
		public static readonly BindableProperty IsOpenProperty =
			BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(PickerBase), false, BindingMode.TwoWay,
				propertyChanged: (bindable, _, newValue) => { if ((bool)newValue) ((PickerBase)bindable).Open(); });

		public static readonly BindableProperty ModeProperty =
			BindableProperty.Create(nameof(Mode), typeof(PickerMode), typeof(PickerBase), PickerMode.Default);

		/// <summary>
		/// TextDisplayMode, SelectionView and SelectedTextStyle are only stored, since no rows are
		/// drawn here. Syncfusion fades or shrinks the unselected items and styles the selected one
		/// by them.
		/// </summary>
		public static readonly BindableProperty TextDisplayModeProperty =
			BindableProperty.Create(nameof(TextDisplayMode), typeof(PickerTextDisplayMode), typeof(PickerBase), PickerTextDisplayMode.Fade);

		public static readonly BindableProperty SelectionViewProperty =
			BindableProperty.Create(nameof(SelectionView), typeof(PickerSelectionView), typeof(PickerBase),
				defaultValueCreator: _ => new PickerSelectionView());

		public static readonly BindableProperty SelectedTextStyleProperty =
			BindableProperty.Create(nameof(SelectedTextStyle), typeof(PickerTextStyle), typeof(PickerBase));

		public static readonly BindableProperty FooterViewProperty =
			BindableProperty.Create(nameof(FooterView), typeof(PickerFooterView), typeof(PickerBase),
				defaultValueCreator: _ => new PickerFooterView());

		private bool _dialogShowing;

		public event EventHandler OkButtonClicked;
		public event EventHandler CancelButtonClicked;

		public bool IsOpen
		{
			get => (bool)GetValue(IsOpenProperty);
			set => SetValue(IsOpenProperty, value);
		}

		public PickerMode Mode
		{
			get => (PickerMode)GetValue(ModeProperty);
			set => SetValue(ModeProperty, value);
		}

		public PickerTextDisplayMode TextDisplayMode
		{
			get => (PickerTextDisplayMode)GetValue(TextDisplayModeProperty);
			set => SetValue(TextDisplayModeProperty, value);
		}

		public PickerSelectionView SelectionView
		{
			get => (PickerSelectionView)GetValue(SelectionViewProperty);
			set => SetValue(SelectionViewProperty, value);
		}

		public PickerTextStyle SelectedTextStyle
		{
			get => (PickerTextStyle)GetValue(SelectedTextStyleProperty);
			set => SetValue(SelectedTextStyleProperty, value);
		}

		public PickerFooterView FooterView
		{
			get => (PickerFooterView)GetValue(FooterViewProperty);
			set => SetValue(FooterViewProperty, value);
		}

		/// <summary>The dialog's title and the hint that says how to write a value.</summary>
		private protected abstract string DialogTitle { get; }
		private protected abstract string ValueFormat { get; }

		/// <summary>The current selection written as the dialog shows it; empty when none.</summary>
		private protected abstract string FormatSelection();

		/// <summary>Reads an answer into the selection; false when it is not a value.</summary>
		private protected abstract bool TrySelect(string text);

		/// <summary>
		/// Every Mode opens the same page prompt here, and the value is typed as text and parsed
		/// rather than chosen from scrolling columns. Syncfusion opens a popup only in Dialog and
		/// RelativeDialog modes and shows the picker inline in Default mode, which here shows
		/// nothing.
		/// </summary>
		private async void Open()
		{
			if (_dialogShowing) return;
			var page = Window?.Page ?? Application.Current?.Windows.FirstOrDefault()?.Page;
			if (page == null)
			{
				IsOpen = false;
				return;
			}

			_dialogShowing = true;
			try
			{
				var footer = FooterView;
				string answer;
				do
				{
					answer = await page.DisplayPromptAsync(DialogTitle, ValueFormat,
						accept: "OK", cancel: footer?.CancelButtonText ?? "Cancel",
						placeholder: ValueFormat, initialValue: FormatSelection());
				}
				while (answer != null && !TrySelect(answer));

				if (answer == null) CancelButtonClicked?.Invoke(this, EventArgs.Empty);
				else OkButtonClicked?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				_dialogShowing = false;
				IsOpen = false;
			}
		}
	}

	public class SfDatePicker : PickerBase
	{
		public static readonly BindableProperty SelectedDateProperty =
			BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfDatePicker), null, BindingMode.TwoWay);

		public static readonly BindableProperty ColumnHeaderViewProperty =
			BindableProperty.Create(nameof(ColumnHeaderView), typeof(DatePickerColumnHeaderView), typeof(SfDatePicker),
				defaultValueCreator: _ => new DatePickerColumnHeaderView());

		public DateTime? SelectedDate
		{
			get => (DateTime?)GetValue(SelectedDateProperty);
			set => SetValue(SelectedDateProperty, value);
		}

		public DatePickerColumnHeaderView ColumnHeaderView
		{
			get => (DatePickerColumnHeaderView)GetValue(ColumnHeaderViewProperty);
			set => SetValue(ColumnHeaderViewProperty, value);
		}

		private protected override string DialogTitle => "Select date";
		private protected override string ValueFormat => "yyyy-MM-dd";

		private protected override string FormatSelection() => SelectedDate?.ToString(ValueFormat, CultureInfo.InvariantCulture) ?? "";

		private protected override bool TrySelect(string text)
		{
			if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
				&& !DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
				return false;
			SelectedDate = date.Date;
			return true;
		}
	}

	public class SfTimePicker : PickerBase
	{
		public static readonly BindableProperty SelectedTimeProperty =
			BindableProperty.Create(nameof(SelectedTime), typeof(TimeSpan?), typeof(SfTimePicker), null, BindingMode.TwoWay);

		public static readonly BindableProperty FormatProperty =
			BindableProperty.Create(nameof(Format), typeof(PickerTimeFormat), typeof(SfTimePicker), PickerTimeFormat.HH_mm);

		public static readonly BindableProperty ColumnHeaderViewProperty =
			BindableProperty.Create(nameof(ColumnHeaderView), typeof(TimePickerColumnHeaderView), typeof(SfTimePicker),
				defaultValueCreator: _ => new TimePickerColumnHeaderView());

		public TimeSpan? SelectedTime
		{
			get => (TimeSpan?)GetValue(SelectedTimeProperty);
			set => SetValue(SelectedTimeProperty, value);
		}

		public PickerTimeFormat Format
		{
			get => (PickerTimeFormat)GetValue(FormatProperty);
			set => SetValue(FormatProperty, value);
		}

		public TimePickerColumnHeaderView ColumnHeaderView
		{
			get => (TimePickerColumnHeaderView)GetValue(ColumnHeaderViewProperty);
			set => SetValue(ColumnHeaderViewProperty, value);
		}

		private protected override string DialogTitle => "Select time";
		private protected override string ValueFormat => Format == PickerTimeFormat.HH_mm ? "HH:mm" : "h:mm tt";

		private protected override string FormatSelection()
			=> SelectedTime is { } time ? DateTime.Today.Add(time).ToString(ValueFormat, CultureInfo.InvariantCulture) : "";

		private protected override bool TrySelect(string text)
		{
			if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out var time))
				return false;
			SelectedTime = time.TimeOfDay;
			return true;
		}
	}
}
