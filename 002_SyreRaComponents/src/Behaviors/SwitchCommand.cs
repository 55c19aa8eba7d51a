/*
 * Attached properties for a Switch: setting Command hooks the switch's Toggled event, and
 * IsReversed flips the value the command receives. The handler is a single static method, so
 * removing it and then adding it again leaves exactly one subscription per switch, and setting
 * Command to null unhooks it. The handler reads both attached values from the sender at toggle
 * time, so later changes to either apply to the next toggle.
 */
using System.Windows.Input;

namespace SyreRa.Components.Behaviors;

/// <summary>
/// Attached to a Switch: runs Command with the new toggle state when the user toggles it.
/// With IsReversed the command gets the opposite state.
/// </summary>
public static class SwitchCommand
{
    /// <summary>
    /// Only Command has a change callback; IsReversed needs none because it is read on each toggle.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command",
        typeof(ICommand), typeof(SwitchCommand), null, propertyChanged: OnCommandChanged);

    public static readonly BindableProperty IsReversedProperty = BindableProperty.CreateAttached("IsReversed",
        typeof(bool), typeof(SwitchCommand), false);

    public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

    public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

    public static bool GetIsReversed(BindableObject view) => (bool)view.GetValue(IsReversedProperty);

    public static void SetIsReversed(BindableObject view, bool value) => view.SetValue(IsReversedProperty, value);

    private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Setting the attached Command on anything other than a Switch is silently ignored.
        if (bindable is not Switch toggle) return;

        // Removing first prevents a second subscription when one command replaces another.
        toggle.Toggled -= OnToggled;
        if (newValue is not null) toggle.Toggled += OnToggled;
    }

    private static void OnToggled(object sender, ToggledEventArgs e)
    {
        var toggle = (Switch)sender;
        var command = GetCommand(toggle);
        // For example, with IsReversed true, switching on gives e.Value true, so the command
        // receives false.
        var value = GetIsReversed(toggle) ? !e.Value : e.Value;

        if (command?.CanExecute(value) == true) command.Execute(value);
    }
}
