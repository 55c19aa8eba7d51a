/*
 * A numeric input cell that wraps an Entry, keeps a typed decimal in the two-way TextEntryText
 * property, and reformats the text on leaving the field. Tapping anywhere on the cell focuses the
 * entry. Each text change is parsed by GetUpdatedValue, which checks the text against
 * IsValidNumber and then clamps and rounds it. Focusing runs EditingStartedCommand. Unfocusing
 * writes the final value and the formatted text back, then runs EditingCompletedCommand.
 */
using SyreRa.Components.Behaviors;
using SyreRa.Core.Entities.Extensions;
using System.Linq;
using System.Windows.Input;

namespace SyreRa.Components.DataEntry;

public partial class NumericEntryFieldCell
{
	public NumericEntryFieldCell()
	{
		InitializeComponent();

		// Lets a tap anywhere on the cell, such as on the prompt label, focus the entry.
		var tapped = new TapGestureRecognizer();

		tapped.Tapped += (_, _) => TextEntry.Focus();

		GestureRecognizers.Add(tapped);

		TextEntry.Focused += TextEntry_Focused;
		// The behaviour is created before the attach check, so OnMaxLengthPropertyChanged always
		// has an object to update. It is only attached when the entry has no behaviours yet.
		MaxLengthBehaviour = new MaxLengthCheckValidator();

		if (TextEntry.Behaviors.Any()) return;

		TextEntry.Behaviors.Add(MaxLengthBehaviour);
	}

	#region Bindable Properties

	/// <summary>
	/// The entry's binding only shows the value: TextEntry_TextChanged reads the typed text, so the
	/// binding's own culture parse, which takes the other separator as a thousands separator, never
	/// writes the value back.
	/// </summary>
	public static readonly IValueConverter TextEntryTextConverter = new ShowOnlyConverter();

	/// <summary>
	/// The parsed value comes from TextEntry_TextChanged, so Convert only renders the decimal as
	/// text and ConvertBack writes nothing.
	/// </summary>
	private sealed class ShowOnlyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => $"{value}";
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
	}

	public static readonly BindableProperty TextEntryTextProperty =
	BindableProperty.Create(nameof(TextEntryText), typeof(decimal), typeof(NumericEntryFieldCell), defaultValue: decimal.Zero, defaultBindingMode: BindingMode.TwoWay);

	public static readonly BindableProperty PromptLabelTextProperty =
	BindableProperty.Create(nameof(PromptLabelText), typeof(string), typeof(NumericEntryFieldCell), defaultValue: null, defaultBindingMode: BindingMode.OneWay);

	public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(NumericEntryFieldCell), 0,
	                                                                                    BindingMode.OneWay, propertyChanged: OnMaxLengthPropertyChanged);

	public static readonly BindableProperty EditingCompletedCommandProperty = BindableProperty.Create(nameof(EditingCompletedCommand), typeof(ICommand), typeof(NumericEntryFieldCell), null, BindingMode.OneWay);

	public static readonly BindableProperty EditingStartedCommandProperty = BindableProperty.Create(nameof(EditingStartedCommand), typeof(ICommand), typeof(NumericEntryFieldCell), null, BindingMode.OneWay);

	public static readonly BindableProperty CurrencySymbolProperty = BindableProperty.Create(nameof(CurrencySymbol), typeof(string), typeof(NumericEntryFieldCell), null, BindingMode.OneWay);

	#endregion

	#region Members

	private SyreRa.Components.Behaviors.MaxLengthCheckValidator MaxLengthBehaviour;

	#endregion

	#region Event Receivers

	/// <summary>
	/// Forwards each new MaxLength to the behaviour instance created in the constructor.
	/// </summary>
	static void OnMaxLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is NumericEntryFieldCell NumericEntryFieldCellView)
			NumericEntryFieldCellView.MaxLengthBehaviour.MaxLength = (int)newValue;
	}

	#endregion

	#region Unique

	private bool _hasInitialFocus;

	public bool HasInitialFocus
	{
		get => _hasInitialFocus;
		set
		{
			_hasInitialFocus = value;
			// Setting true focuses the entry at once. Setting false does not unfocus it.
			if (value) TextEntry.Focus();
		}
	}

	public Thickness TextEntryMargin { set => TextEntry.Margin = value; }

	public Keyboard Keyboard { set => TextEntry.Keyboard = value; }

	public string PromptLabelAutomationId { set => PromptLabel.AutomationId = value; }

	public string PromptLabelText
	{
		get => (string)GetValue(PromptLabelTextProperty);
		set => SetValue(PromptLabelTextProperty, value);
	}

	public string TextEntryAutomationId { set => TextEntry.AutomationId = value; }

	public decimal TextEntryText
	{
		get => (decimal)GetValue(TextEntryTextProperty);
		set => SetValue(TextEntryTextProperty, value);
	}

	public int MaxLength
	{
		get => (int)GetValue(MaxLengthProperty);
		set => SetValue(MaxLengthProperty, value);
	}

	/// <summary>
	/// Zero means no upper bound in GetUpdatedValue. MinValue follows the same rule.
	/// </summary>
	public decimal MaxValue { private get; set; }

	public decimal MinValue { private get; set; }

	public ICommand EditingCompletedCommand
	{
		get => (ICommand)GetValue(EditingCompletedCommandProperty);
		set => SetValue(EditingCompletedCommandProperty, value);
	}

	public ICommand EditingStartedCommand
	{
		get => (ICommand)GetValue(EditingStartedCommandProperty);
		set => SetValue(EditingStartedCommandProperty, value);
	}

	public string CurrencySymbol
	{
		get => (string)GetValue(CurrencySymbolProperty);
		set => SetValue(CurrencySymbolProperty, value);
	}

	public bool IsDecimalNumber { private get; set; }

	public int RoundPlacesTo { private get; set; }

	public string DecimalFormat { private get; set; }

	public bool AllowsNegativeNumbers { get; set; }

	private void TextEntry_Focused(object sender, FocusEventArgs e)
	{
		EditingStartedCommand?.Execute(null);
	}

	private void TextEntry_TextChanged(object sender, EventArgs e)
	{
		var entry   = (Entry)sender;
		var newText = entry.Text;

		// An empty or cleared entry stores zero and skips the sign handling and formatting below.
		if (string.IsNullOrEmpty(newText))
		{
			SetValue(TextEntryTextProperty, decimal.Zero);
			return;
		}

		var updatedValue = GetUpdatedValue(newText);

		// A lone minus sign parses to zero, so it is kept as typed instead of being replaced. For
		// example, "0-" becomes "-" so a negative number can be started. Other invalid text that
		// parses to zero is reset to "0".
		if (AllowsNegativeNumbers && TextEntry.Keyboard != Keyboard.Numeric && IsEnabled)
		{
			/* When we have `0-` then we should trim it to `-` */
			if (newText is "0-" or "-") TextEntry.Text = "-";
			else if (updatedValue is decimal.Zero && !IsValidNumber(newText)) TextEntry.Text = "0";
		}

		if (IsDecimalNumber)
		{
			SetValue(TextEntryTextProperty, updatedValue);
			// The text is only rewritten when the entry is not focused, so typing is not
			// reformatted mid-edit. With no DecimalFormat, 3.456 rounded to 3.46 shows as "3.46",
			// and 2.50 shows as "2.5".
			if (!TextEntry.IsFocused) TextEntry.Text = DecimalFormat.IsBlank() ? updatedValue.ToString("0.##") : updatedValue.ToString(DecimalFormat);
		}
		else
		{
			// Here the rounded decimal is stored unchanged. Integer conversion waits until
			// unfocus.
			SetValue(TextEntryTextProperty, Convert.ToDecimal(updatedValue));
		}

	}

	// Event handler for unfocused event
	private void TextEntry_OnUnfocused(object sender, FocusEventArgs e)
	{
		var entry           = (Entry)sender;
		var currentValue    = entry.Text;
		var updatedValue = GetUpdatedValue(currentValue);

		if (IsDecimalNumber)
		{
			SetValue(TextEntryTextProperty, updatedValue);
			TextEntry.Text = DecimalFormat.IsBlank() ? updatedValue.ToString("0.##") : updatedValue.ToString(DecimalFormat);
		}

		else
		{
			// Convert.ToInt64 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4. Any
			// rounding to RoundPlacesTo has already happened in GetUpdatedValue.
			SetValue(TextEntryTextProperty, Convert.ToInt64(updatedValue));
			TextEntry.Text = Convert.ToInt64(updatedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		EditingCompletedCommand?.Execute(null);
	}

	private bool IsValidNumber(string text)
	{
		// One or more digits, then an optional '.' or ',' and more digits. "12.", "3,5" and "-4"
		// (when negatives are allowed) match. "-", ".5" and "1,2,3" do not, and these give zero.
		var pattern = AllowsNegativeNumbers ? @"^-?\d+([.,]?\d*)?$" : @"^\d+([.,]?\d*)?$";
		return System.Text.RegularExpressions.Regex.IsMatch(text, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}

	private decimal GetUpdatedValue(string text)
	{
		if (text.IsBlank() || !IsValidNumber(text)) return decimal.Zero;

		// A comma is treated as the decimal point and parsed with the invariant culture, so
		// "3,456" becomes 3.456 whatever the device culture.
		var updatedValue = Convert.ToDecimal(text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

		// Clamping returns early, so a clamped bound is not rounded. With MaxValue 100, "150"
		// gives 100.
		if (MaxValue != decimal.Zero && updatedValue >= MaxValue) return MaxValue;
		if (MinValue != decimal.Zero && updatedValue <= MinValue) return MinValue;

		// With RoundPlacesTo 2, 3.456 becomes 3.46 and 2.345 becomes 2.35. With the default of 0,
		// the value rounds to a whole number.
		var roundValue = Math.Round(updatedValue, RoundPlacesTo, MidpointRounding.AwayFromZero);

		return roundValue;
	}

	private void TextEntry_OnCompleted(object sender, EventArgs e)
	{
		EditingStartedCommand?.Execute(null);
	}

	#endregion
}
