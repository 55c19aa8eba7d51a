/*
 * Attaches to a radio button and runs Command with CommandParameter when the button becomes
 * checked. The behavior copies the button's BindingContext, at attach time and on every later
 * change, so bindings set on the behavior's own properties resolve against the same data as the
 * button.
 */
using System.Windows.Input;

namespace SyreRa.Components.Toolbar;

/// <summary>
/// Runs Command with CommandParameter when the attached radio button becomes checked.
/// </summary>
public class CommandParamRadioGroupBehavior : Behavior<RadioButton>
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(CommandParamRadioGroupBehavior));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter),
        typeof(object), typeof(CommandParamRadioGroupBehavior));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedTo(RadioButton bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.CheckedChanged += OnCheckedChanged;
        bindable.BindingContextChanged += OnBindingContextChanged;
        // BindingContextChanged fires only for later changes, so the current context is copied
        // here once.
        BindingContext = bindable.BindingContext;
    }

    protected override void OnDetachingFrom(RadioButton bindable)
    {
        // Both handlers are removed, so a detached button no longer drives the command.
        bindable.CheckedChanged -= OnCheckedChanged;
        bindable.BindingContextChanged -= OnBindingContextChanged;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        BindingContext = ((BindableObject)sender).BindingContext;
    }

    private void OnCheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // On uncheck e.Value is false and nothing runs, so a group switch runs only the newly
        // checked button's command.
        if (e.Value && Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
    }
}
