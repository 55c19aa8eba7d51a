namespace SyreRa.Components.Behaviors;

/// <summary>
/// Keeps an entry's text to MaxLength characters by cutting what is typed past it.
/// A MaxLength of 0 or less means no limit.
/// </summary>
public class MaxLengthCheckValidator : Behavior<Entry>
{
    public int MaxLength { get; set; }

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

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (MaxLength <= 0 || e.NewTextValue is null || e.NewTextValue.Length <= MaxLength) return;

        ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
    }
}
