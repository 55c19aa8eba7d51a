/*
 * Builds the leaf row in code as a two-column grid: the name fills the star column and the count
 * takes only the width it needs on the right, and all three bindings resolve against whatever
 * binding context the row inherits. The tap gesture is attached to the grid rather than a label,
 * so the whole row is tappable, and it forwards to the bindable Command only once CanExecute has
 * returned true.
 */
using System.Windows.Input;

namespace SyreRa.Components.Accordion;

/// <summary>
/// One leaf of an accordion branch, bound to an AccordionLeafDisplayModel: its Name, and its
/// Count while ShowCount; tapping it runs Command with CommandParameter.
/// </summary>
public class AccordionLeafDisplay : ContentView
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(AccordionLeafDisplay));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter),
        typeof(object), typeof(AccordionLeafDisplay));

    public AccordionLeafDisplay()
    {
        // The 32 left margin indents the leaf name beneath its branch; the count gets 16 on the
        // right instead.
        var name = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(32, 12, 0, 12) };
        name.SetBinding(Label.TextProperty, nameof(AccordionLeafDisplayModel.Name));

        var count = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 16, 0) };
        count.SetBinding(Label.TextProperty, nameof(AccordionLeafDisplayModel.Count));
        // The count label is hidden, not merely emptied, when ShowCount is false, so it takes no
        // space in the Auto column.
        count.SetBinding(IsVisibleProperty, nameof(AccordionLeafDisplayModel.ShowCount));

        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
        grid.Add(name, 0);
        grid.Add(count, 1);

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // Comparing with true treats a null Command the same as one that refuses to run, so
            // the tap does nothing in both cases.
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };
        grid.GestureRecognizers.Add(tap);
        Content = grid;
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
}
