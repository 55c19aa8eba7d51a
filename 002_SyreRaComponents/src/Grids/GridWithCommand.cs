/*
 * A Grid that runs its bound ICommand when tapped; the constructor clears any gesture recognizers
 * and adds a single tap recognizer.
 */
using System.Windows.Input;

namespace SyreRa.Components.Grids;

public class GridWithCommand : Grid
{
    public GridWithCommand()
    {
        var tapGestureRecognizer = new TapGestureRecognizer();
        // The command parameter passed is the CommandProperty object itself, and nothing happens
        // when no command is bound.
        tapGestureRecognizer.Tapped += (sender, args) => { Command?.Execute(CommandProperty); };
        GestureRecognizers.Clear();
        GestureRecognizers.Add(tapGestureRecognizer);
    }

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
        nameof(Command),
        typeof(ICommand),
        typeof(GridWithCommand),
        null,
        BindingMode.TwoWay
    );

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}
