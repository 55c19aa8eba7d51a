/*
 * Turns the view's Focused event into a command call with a null parameter. Behaviors do not
 * inherit the binding context of the view they are attached to, so the view's context is copied on
 * attach and again each time it changes; that is what lets a binding on Command resolve against
 * the page's view model.
 */
using System.Windows.Input;

namespace SyreRa.Components.Behaviors;

/// <summary>
/// Runs Command when the attached view gains focus.
/// </summary>
public class FocusedEventToCommandBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(FocusedEventToCommandBehavior));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.Focused += OnFocused;
        bindable.BindingContextChanged += OnBindingContextChanged;
        // Without this copy, a Command binding set in XAML would have no source until the view's
        // context next changed.
        BindingContext = bindable.BindingContext;
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        // Both handlers are removed here so the view no longer calls into a detached behavior.
        bindable.Focused -= OnFocused;
        bindable.BindingContextChanged -= OnBindingContextChanged;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        BindingContext = ((BindableObject)sender).BindingContext;
    }

    private void OnFocused(object sender, FocusEventArgs e)
    {
        // CanExecute and Execute both get null, since a focus event carries no value to pass on.
        if (Command?.CanExecute(null) == true) Command.Execute(null);
    }
}
