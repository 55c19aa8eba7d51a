namespace SyreRa.Components.Behaviors;

/// <summary>
/// Keeps the work progress entry a whole percent: digits only, at most 100.
/// </summary>
public class NewScheduleTaskWorkProgressValidationBehavior : Behavior<Entry>
{
    protected override void OnAttachedTo(Entry bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnTextChanged;
    }

    protected override void OnDetachingFrom(Entry bindable)
    {
        bindable.TextChanged -= OnTextChanged;
        base.OnDetachingFrom(bindable);
    }

    /// <summary>
    /// Returns the text to keep: non-digits are dropped and values over 100 become 100.
    /// </summary>
    public static string Validate(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;

        var digits = new string(text.Where(char.IsDigit).ToArray());
        if (digits.Length == 0) return string.Empty;

        return int.TryParse(digits, out var percent) && percent <= 100 ? percent.ToString(CultureInfo.InvariantCulture) : "100";
    }

    private static void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        var valid = Validate(e.NewTextValue);
        if (valid != e.NewTextValue) ((Entry)sender).Text = valid;
    }
}
