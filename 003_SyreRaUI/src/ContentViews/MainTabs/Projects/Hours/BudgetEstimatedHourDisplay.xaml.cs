/*
 * A three-column row view that runs a bound command when tapped. The column texts, Command and
 * CommandParameter are bindable properties, while the write-only properties push styles, padding,
 * alignment and image visibility straight onto named XAML elements. The tap recognizer is created
 * once, but it is only attached to SfEffectsView, and that view enabled, when Command changes to a
 * value that passes the IsNull check.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.UI.ContentViews.MainTabs.Projects.Hours;

public partial class BudgetEstimatedHourDisplay : ContentView
{
    public static readonly BindableProperty FirstColumnTextProperty = BindableProperty.Create(nameof(FirstColumnText), typeof(string), typeof(BudgetEstimatedHourDisplay));
    public static readonly BindableProperty SecondColumnTextProperty = BindableProperty.Create(nameof(SecondColumnText), typeof(string), typeof(BudgetEstimatedHourDisplay));
    public static readonly BindableProperty ThirdColumnTextProperty = BindableProperty.Create(nameof(ThirdColumnText), typeof(string), typeof(BudgetEstimatedHourDisplay));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BudgetEstimatedHourDisplay));
    /// <summary>
    /// Only Command has a change callback, so setting CommandParameter alone never attaches the tap
    /// recognizer.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BudgetEstimatedHourDisplay), propertyChanged: OnPropertyChanged);

    public BudgetEstimatedHourDisplay()
    {
        InitializeComponent();

        // CanExecute is checked with the current parameter, and a null Command evaluates to false,
        // so a tap then does nothing.
        Recognizer.Tapped += (_, _) => { if (Command?.CanExecute(CommandParameter) ?? false) Command?.Execute(CommandParameter); };
    }

    /// <summary>
    /// These are plain setters, not bindable properties, so they can be given values but cannot be
    /// binding targets.
    /// </summary>
    public bool RightImageVisible { set => RightImage.IsVisible = value; }
    /// <summary>
    /// The tuple assignment gives all three labels the same alignment.
    /// </summary>
    public TextAlignment VerticalTextAlignment { set => (FirstColumnTextLabel.VerticalTextAlignment, SecondColumnTextLabel.VerticalTextAlignment, ThirdColumnTextLabel.VerticalTextAlignment) = (value, value, value); }
    public Thickness MainGridPadding { set => CellGrid.Padding = value; }
    public Style FirstColumnTextStyle { set => FirstColumnTextLabel.Style = value; }
    public Style SecondColumnTextStyle { set => SecondColumnTextLabel.Style = value; }
    public Style ThirdColumnTextStyle { set => ThirdColumnTextLabel.Style = value; }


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

    /// <summary>
    /// Text will be displayed in first column.
    /// </summary>
    public string FirstColumnText
    {
        get => (string)GetValue(FirstColumnTextProperty);
        set => SetValue(FirstColumnTextProperty, value);
    }

    /// <summary>
    /// Text will be displayed in second column.
    /// </summary>
    public string SecondColumnText
    {
        get => (string)GetValue(SecondColumnTextProperty);
        set => SetValue(SecondColumnTextProperty, value);
    }

    /// <summary>
    /// Text will be displayed in third column.
    /// </summary>
    public string ThirdColumnText
    {
        get => (string)GetValue(ThirdColumnTextProperty);
        set => SetValue(ThirdColumnTextProperty, value);
    }

    /// <summary>
    /// Used for creating a tap gesture.
    /// </summary>
    public TapGestureRecognizer Recognizer { get; } = new();

    static void OnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // When Command passes the IsNull check, the method returns early and leaves any recognizer
        // and enabled state from an earlier command as they are.
        if (bindable is not BudgetEstimatedHourDisplay instance || instance.Command.IsNull()) return;

        instance.SfEffectsView.IsEnabled = true;

        // Clearing before adding keeps a single recognizer on the view, so repeated Command
        // changes never make one tap execute the command more than once.
        instance.SfEffectsView.GestureRecognizers.Clear();
        instance.SfEffectsView.GestureRecognizers.Add(instance.Recognizer);
    }
}
