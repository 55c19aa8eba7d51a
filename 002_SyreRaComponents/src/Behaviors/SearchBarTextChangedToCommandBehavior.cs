/*
 * Forwards every text change of a search bar to a bindable command. Like other behaviors it does
 * not inherit the view's binding context, so the bar's context is copied on attach and on each
 * change. The command gets either the raw TextChangedEventArgs or whatever the optional converter
 * makes of them.
 */
using System.Windows.Input;

namespace SyreRa.Components.Behaviors;

/// <summary>
/// Runs Command on each text change of the search bar, with the event arguments passed through
/// Converter when one is set.
/// </summary>
public class SearchBarTextChangedToCommandBehavior : Behavior<SearchBar>
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(SearchBarTextChangedToCommandBehavior));

    public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter),
        typeof(IValueConverter), typeof(SearchBarTextChangedToCommandBehavior));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public IValueConverter Converter
    {
        get => (IValueConverter)GetValue(ConverterProperty);
        set => SetValue(ConverterProperty, value);
    }

    protected override void OnAttachedTo(SearchBar bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnTextChanged;
        bindable.BindingContextChanged += OnBindingContextChanged;
        // Copying the context here is what gives a Command binding set in XAML a source.
        BindingContext = bindable.BindingContext;
    }

    protected override void OnDetachingFrom(SearchBar bindable)
    {
        // Both handlers are removed so the bar stops calling into a behavior it no longer owns.
        bindable.TextChanged -= OnTextChanged;
        bindable.BindingContextChanged -= OnBindingContextChanged;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        BindingContext = ((BindableObject)sender).BindingContext;
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Without a converter the command receives the TextChangedEventArgs itself, carrying both
        // old and new text; with one, Convert is called with target type object and a null
        // parameter, and its result is passed to CanExecute and Execute.
        var parameter = Converter is null
            ? e
            : Converter.Convert(e, typeof(object), null, CultureInfo.CurrentCulture);

        // A null command, or one whose CanExecute returns false, makes the text change a no-op.
        if (Command?.CanExecute(parameter) == true) Command.Execute(parameter);
    }
}
