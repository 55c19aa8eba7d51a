/*
 * Renders a tappable row of text with an optional check mark image on the right, in a grid at
 * least 44 high whose star column gives the text the width the image leaves. The inner controls
 * are bound to this view's own properties, with the view as source. One tap recognizer is created
 * with the view but is attached to the grid only while Command is not null; the Command change
 * callback attaches and detaches it. When tapped, it checks CanExecute with CommandParameter
 * before calling Execute with the same value.
 */
using System.Windows.Input;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A selectable row: MainText, and RightImageSource (a check mark) while ShowRightImage; tapping
/// the row runs Command with CommandParameter. Without a Command the row takes no taps, so they
/// reach the list around it, which selects the row.
/// </summary>
public class DefaultOneRowSelectableItemDisplay : ContentView
{
    public static readonly BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText), typeof(string), typeof(DefaultOneRowSelectableItemDisplay));
    public static readonly BindableProperty RightImageSourceProperty = BindableProperty.Create(nameof(RightImageSource), typeof(ImageSource), typeof(DefaultOneRowSelectableItemDisplay));
    public static readonly BindableProperty ShowRightImageProperty = BindableProperty.Create(nameof(ShowRightImage), typeof(bool), typeof(DefaultOneRowSelectableItemDisplay), false);
    public static readonly BindableProperty MainTextLabelMarginProperty = BindableProperty.Create(nameof(MainTextLabelMargin), typeof(Thickness), typeof(DefaultOneRowSelectableItemDisplay), new Thickness(16, 0, 8, 0));
    /// <summary>
    /// The callback runs only when the value really changes, not for the null default, so a freshly
    /// built row has no recognizer on its grid.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DefaultOneRowSelectableItemDisplay),
        propertyChanged: (bindable, _, newValue) => ((DefaultOneRowSelectableItemDisplay)bindable).OnCommandChanged(newValue));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DefaultOneRowSelectableItemDisplay));

    private readonly Label _mainTextLabel = new() { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
    private readonly Microsoft.Maui.Controls.Image _rightImage = new() { WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(0, 0, 16, 0), VerticalOptions = LayoutOptions.Center };
    private readonly TapGestureRecognizer _tap = new();

    public DefaultOneRowSelectableItemDisplay()
    {
        _mainTextLabel.SetBinding(Label.TextProperty, new Binding(nameof(MainText), source: this));
        // The margin is bindable so a consumer can change the text's indent; it defaults to 16 on
        // the left and 8 on the right.
        _mainTextLabel.SetBinding(MarginProperty, new Binding(nameof(MainTextLabelMargin), source: this));
        _rightImage.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding(nameof(RightImageSource), source: this));
        _rightImage.SetBinding(IsVisibleProperty, new Binding(nameof(ShowRightImage), source: this));

        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }, MinimumHeightRequest = 44 };
        grid.Add(_mainTextLabel, 0);
        grid.Add(_rightImage, 1);

        _tap.Tapped += (_, _) =>
        {
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };
        // Content is set here, inside the constructor, so OnCommandChanged finds the grid whenever
        // a Command is assigned after construction.
        Content = grid;
    }

    private void OnCommandChanged(object command)
    {
        // Removing first keeps the recognizer from being added twice when one command replaces
        // another. Removing one that is not present changes nothing, so a change from null also
        // works.
        Content.GestureRecognizers.Remove(_tap);
        if (command != null) Content.GestureRecognizers.Add(_tap);
    }

    public string MainText { get => (string)GetValue(MainTextProperty); set => SetValue(MainTextProperty, value); }
    public ImageSource RightImageSource { get => (ImageSource)GetValue(RightImageSourceProperty); set => SetValue(RightImageSourceProperty, value); }
    public bool ShowRightImage { get => (bool)GetValue(ShowRightImageProperty); set => SetValue(ShowRightImageProperty, value); }
    public Thickness MainTextLabelMargin { get => (Thickness)GetValue(MainTextLabelMarginProperty); set => SetValue(MainTextLabelMarginProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    public string MainTextAutomationId { set => _mainTextLabel.AutomationId = value; }
    public string RightImageAutomationId { set => _rightImage.AutomationId = value; }
}
