/*
 * Attaches one tap recognizer in the constructor that runs Command when ActOnGestures is true and
 * the command can execute. All three values are read at tap time, so changing them later needs no
 * re-wiring.
 */
using System.Windows.Input;

namespace SyreRa.Components.Labels;

/// <summary>
/// Label that runs Command with CommandParameter when tapped, while ActOnGestures is true.
/// </summary>
public class LabelWithCommand : Label
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(LabelWithCommand));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter),
        typeof(object), typeof(LabelWithCommand));

    /// <summary>
    /// Defaults to true, so a tap acts as soon as Command is set. False leaves the recognizer in
    /// place but makes it do nothing.
    /// </summary>
    public static readonly BindableProperty ActOnGesturesProperty = BindableProperty.Create(nameof(ActOnGestures),
        typeof(bool), typeof(LabelWithCommand), true);

    public LabelWithCommand()
    {
        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // The null-conditional call gives null when Command is null, which is not true, so
            // nothing runs.
            if (ActOnGestures && Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        };
        GestureRecognizers.Add(tap);
    }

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

    public bool ActOnGestures
    {
        get => (bool)GetValue(ActOnGesturesProperty);
        set => SetValue(ActOnGesturesProperty, value);
    }
}
