/*
 * A MAUI content view that shows one row of up to three columns of text and exposes bindable
 * values for five texts, two text colors, a separator's visibility and a command. A tap on the
 * row's grid goes through a gesture recognizer added in the constructor, which runs the bound
 * Command with CommandParameter only when CanExecute allows it. The automation-id properties are
 * set-only and write straight to named labels, so they are not stored or bindable.
 */
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace SyreRa.UI.ContentViews.MainTabs.Projects.Financials;

public partial class BudgetItemDisplay : ContentView
{
    public BudgetItemDisplay()
    {
        // InitializeComponent has to run first because it creates CellGrid and the labels that the
        // code below and the automation-id setters use.
        InitializeComponent();

        // Programmatically assign the tap gesture to be able to control it from the view model
        var tapGesture = new TapGestureRecognizer();
        // The handler reads Command and CommandParameter at tap time, so a command or parameter
        // bound later still takes effect without registering again.
        tapGesture.Tapped += (_, _) =>
        {
            // Comparing with true treats a null Command the same as CanExecute returning false, so
            // a tap with no command bound does nothing.
            if (Command?.CanExecute(CommandParameter) == true)
                Command?.Execute(CommandParameter);
        };

        // Clearing first removes any recognizers declared on CellGrid in markup, which leaves this
        // tap recognizer as the only one on the grid.
        CellGrid.GestureRecognizers.Clear();
        CellGrid.GestureRecognizers.Add(tapGesture);
    }

    public static readonly BindableProperty FirstColumnPrimaryTextProperty = BindableProperty.Create(nameof(FirstColumnPrimaryText), typeof(string), typeof(BudgetItemDisplay));
    public string? FirstColumnPrimaryText
    {
        get { return (string)GetValue(FirstColumnPrimaryTextProperty); }
        set { SetValue(FirstColumnPrimaryTextProperty, value); }
    }

    public static readonly BindableProperty SecondColumnPrimaryTextProperty = BindableProperty.Create(nameof(SecondColumnPrimaryText), typeof(string), typeof(BudgetItemDisplay));
    public string? SecondColumnPrimaryText
    {
        get { return (string)GetValue(SecondColumnPrimaryTextProperty); }
        set { SetValue(SecondColumnPrimaryTextProperty, value); }
    }

    public static readonly BindableProperty SecondColumnSecondaryTextProperty = BindableProperty.Create(nameof(SecondColumnSecondaryText), typeof(string), typeof(BudgetItemDisplay));
    public string? SecondColumnSecondaryText
    {
        get { return (string)GetValue(SecondColumnSecondaryTextProperty); }
        set { SetValue(SecondColumnSecondaryTextProperty, value); }
    }

    public static readonly BindableProperty ThirdColumnPrimaryTextProperty = BindableProperty.Create(nameof(ThirdColumnPrimaryText), typeof(string), typeof(BudgetItemDisplay));
    public string? ThirdColumnPrimaryText
    {
        get { return (string)GetValue(ThirdColumnPrimaryTextProperty); }
        set { SetValue(ThirdColumnPrimaryTextProperty, value); }
    }

    public static readonly BindableProperty ThirdColumnSecondaryTextProperty = BindableProperty.Create(nameof(ThirdColumnSecondaryText), typeof(string), typeof(BudgetItemDisplay));
    public string? ThirdColumnSecondaryText
    {
        get { return (string)GetValue(ThirdColumnSecondaryTextProperty); }
        set { SetValue(ThirdColumnSecondaryTextProperty, value); }
    }

    /// <summary>
    /// The default color is looked up during static initialization, so Application.Current must
    /// exist and hold this resource key before this type is first used.
    /// </summary>
    public static readonly BindableProperty FirstColumnPrimaryTextColorProperty = BindableProperty.Create(nameof(FirstColumnPrimaryTextColor), typeof(Color), typeof(BudgetItemDisplay), Application.Current!.Resources["DarkTextGrayColor"]);
    public Color? FirstColumnPrimaryTextColor
    {
        get { return (Color)GetValue(FirstColumnPrimaryTextColorProperty); }
        set { SetValue(FirstColumnPrimaryTextColorProperty, value); }
    }

    public static readonly BindableProperty ThirdColumnSecondaryTextColorProperty = BindableProperty.Create(nameof(ThirdColumnSecondaryTextColor), typeof(Color), typeof(BudgetItemDisplay), Application.Current!.Resources["DarkTextGrayColor"]);
    public Color? ThirdColumnSecondaryTextColor
    {
        get { return (Color)GetValue(ThirdColumnSecondaryTextColorProperty); }
        set { SetValue(ThirdColumnSecondaryTextColorProperty, value); }
    }

    /// <summary>
    /// The default is true, so the separator stays visible unless a consumer sets this to false.
    /// </summary>
    public static readonly BindableProperty IsFirstColumnSeperatorVisibleProperty = BindableProperty.Create(nameof(IsFirstColumnSeperatorVisible), typeof(bool), typeof(BudgetItemDisplay), true);
    public bool IsFirstColumnSeperatorVisible
    {
        get { return (bool)GetValue(IsFirstColumnSeperatorVisibleProperty); }
        set { SetValue(IsFirstColumnSeperatorVisibleProperty, value); }
    }

    /// <summary>
    /// This is a plain property with no BindableProperty behind it, so markup can give it a literal
    /// value but not a binding.
    /// </summary>
    public string FirstColumnPrimaryLabelAutomationId
    {
        set { FirstColumnPrimaryLabel.AutomationId = value; }
    }

    public string SecondColumnPrimaryLabelAutomationId
    {
        set { SecondColumnPrimaryLabel.AutomationId = value; }
    }

    public string SecondColumnsecondaryLabelAutomationId
    {
        set { SecondColumnSecondaryLabel.AutomationId = value; }
    }

    public string ThirdColumnPrimaryLabelAutomationId
    {
        set { ThirdColumnPrimaryLabel.AutomationId = value; }
    }

    public string ThirdColumnsecondaryLabelAutomationId
    {
        set { ThirdColumnSecondaryLabel.AutomationId = value; }
    }

    // Custom Commmand and CommandParameter to be able to control the logic from vm
    public ICommand? Command
    {
        // No default value is registered, so this returns null until a command is set.
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BudgetItemDisplay));

    public object? CommandParameter
    {
        get { return GetValue(CommandParameterProperty); }
        set { SetValue(CommandParameterProperty, value); }
    }

    /// <summary>
    /// Declared as object, so any value can be passed through to CanExecute and Execute, and it is
    /// null by default.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BudgetItemDisplay));
}
