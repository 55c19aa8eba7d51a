/*
 * Lays out one list row with a primary text, an optional decoration text with red and yellow
 * indicator counts, a main image, an icon image and a tappable right image, all set through
 * bindable properties. Most properties forward straight to named child elements. Text, indicator,
 * balance and width changes all lead to UpdateColumnDefinitions, which sets the two text column
 * widths from ShowDecorationGrid, RowBalance and the width properties. Taps are wired three ways:
 * the shared Recognizer runs Command, a private recognizer on RightImage runs RightImageCommand,
 * and the decoration label receives DecorationCommand directly. Whether any command is set also
 * picks the default primary text style, unless a style was assigned through the PrimaryTextStyle
 * setter.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using SyreRa.Components.Enums;
using SyreRa.Components.Indicators;
using SyreRa.Components.Labels;
using SyreRa.Core.Entities.Extensions;
using FFImageLoading.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace SyreRa.Components.RowDisplays;

public partial class DefaultOneRowDisplay : ContentView {

    /// <summary>
    /// Tap recognizer for the whole row. Its Tapped handler is added once in the constructor, but
    /// it is attached to SfEffectsView only in OnCommandChanged, after at least one command is set.
    /// </summary>
    public TapGestureRecognizer Recognizer { get; } = new TapGestureRecognizer();
    
    public DefaultOneRowDisplay() {
        
        // Order matters: the named child elements exist only after InitializeComponent, and every
        // later step reads or writes them. An exception from any step leaves the remaining steps
        // unrun, and the constructor still returns normally.
        try {
            InitializeComponent();
            SetDecorationTextCommandGestures();
            SetCellLayoutCommandGestures();
            AddRightImageGestureRecognizer();
            UpdateColumnDefinitions();

        } catch (Exception _) {
            return;
        }
    }
    
    #region Column Width Properties

    /// <summary>
    /// Becomes true once PrimaryTextStyle is set through its property setter and then stays true.
    /// From then on SetPrimaryTextStyleByCommandsExistence stops replacing the style.
    /// </summary>
    private bool IsPrimaryStyleAssigned { get; set; }
    
    /// <summary>
    /// The default 70* pairs with the 30* decoration column for a 70/30 split of the text area. It
    /// is applied only while the decoration grid shows and RowBalance is Primary.
    /// </summary>
    public static readonly BindableProperty PrimaryTextColumnWidthProperty = BindableProperty.Create(
        nameof(PrimaryTextColumnWidth),
        typeof(GridLength),
        typeof(DefaultOneRowDisplay),
        new GridLength(70, GridUnitType.Star),
        BindingMode.TwoWay,
        propertyChanged: OnColumnWidthChanged);

    /// <summary>
    /// The converter lets XAML give widths as text such as Auto, * or 2*.
    /// </summary>
    [TypeConverter(typeof(GridLengthTypeConverter))]
    public GridLength PrimaryTextColumnWidth {
        get => (GridLength)GetValue(PrimaryTextColumnWidthProperty);
        set => SetValue(PrimaryTextColumnWidthProperty, value);
    }

    /// <summary>
    /// Example: on a text area 200 units wide, the defaults 70* and 30* give 140 and 60.
    /// </summary>
    public static readonly BindableProperty DecorationTextColumnWidthProperty = BindableProperty.Create(
        nameof(DecorationTextColumnWidth),
        typeof(GridLength),
        typeof(DefaultOneRowDisplay),
        new GridLength(30, GridUnitType.Star),
        BindingMode.TwoWay,
        propertyChanged: OnColumnWidthChanged);

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public GridLength DecorationTextColumnWidth {
        get => (GridLength)GetValue(DecorationTextColumnWidthProperty);
        set => SetValue(DecorationTextColumnWidthProperty, value);
    }

    #endregion
    
    /// <summary>
    /// These write-only properties push the value to a child element as soon as they are set. They
    /// are not bindable and have no getter, so to read the value you read the child itself.
    /// </summary>
    public LineBreakMode PrimaryTextLabelLineBreakMode {
        set => PrimaryTextLabel.LineBreakMode = value;
    }

    public LineBreakMode DecorationTextLabelLineBreakMode {
        set => DecorationTextLabel.LineBreakMode = value;
    }
    
    /// <summary>
    /// Stored in RightImageHeightRequestProperty, declared further down, with a default of 13. Its
    /// change callback copies the value to RightImage.HeightRequest; RightImageWidth works the same
    /// way with a default of 8.
    /// </summary>
    public double RightImageHeight {
        get => (double)GetValue(RightImageHeightRequestProperty);
        set => SetValue(RightImageHeightRequestProperty, value);
    }
    
    public double RightImageWidth {
        get => (double)GetValue(RightImageWidthRequestProperty);
        set => SetValue(RightImageWidthRequestProperty, value);
    }

    /// <summary>
    /// Changes go to OnCommandChanged, which attaches Recognizer to the row once any command is
    /// set. The command is read again on each tap, so replacing it later needs no rewiring.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(propertyName: nameof(Command),
            returnType: typeof(ICommand),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCommandChanged);

    public ICommand? Command {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Has no change callback. The current value is read on each tap and passed to both CanExecute
    /// and Execute.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(propertyName: nameof(CommandParameter),
            returnType: typeof(object),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay);

    public object? CommandParameter {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }
    
    /// <summary>
    /// This property and DecorationCommandParameter both call OnDecorationCommandChanged. Changing
    /// either one copies the current command and parameter to DecorationTextLabel again.
    /// </summary>
    public static readonly BindableProperty DecorationCommandProperty =
        BindableProperty.Create(
            nameof(DecorationCommand),
            typeof(ICommand),
            typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDecorationCommandChanged);
    
    public ICommand DecorationCommand {
        get => (ICommand)GetValue(DecorationCommandProperty);
        set => SetValue(DecorationCommandProperty, value);
    }
    
    public static readonly BindableProperty DecorationCommandParameterProperty =
        BindableProperty.Create(
            nameof(DecorationCommandParameter),
            typeof(object),
            typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDecorationCommandChanged);
    
    public object DecorationCommandParameter {
        get => GetValue(DecorationCommandParameterProperty);
        set => SetValue(DecorationCommandParameterProperty, value);
    }
    
    /// <summary>
    /// OnDecorationTextChanged turns this text into ShowDecorationText, which decides whether the
    /// decoration column takes part in the width layout.
    /// </summary>
    public static readonly BindableProperty DecorationTextProperty =
        BindableProperty.Create(propertyName: nameof(DecorationText),
            returnType: typeof(string),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDecorationTextChanged);
    
    public string DecorationText {
        get => (string)GetValue(DecorationTextProperty);
        set => SetValue(DecorationTextProperty, value);
    }
    
    public string DecorationTextAutomationId {
        set => DecorationTextLabel.AutomationId = value;
    }
    
    public Thickness DecorationTextMargin {
        set => DecorationTextLabel.Margin = value;
    }

    /// <summary>
    /// Static defaults are read from Application.Current.Resources when the type is first used. The
    /// application and these resource keys must therefore exist before any DefaultOneRowDisplay is
    /// created or referenced.
    /// </summary>
    public static readonly BindableProperty DecorationTextStyleProperty =
        BindableProperty.Create(propertyName: nameof(DecorationTextStyle),
            returnType: typeof(Style),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: (Style)Application.Current.Resources["DefaultSecondaryTextStyle"],
            defaultBindingMode: BindingMode.TwoWay);
    
    public Style DecorationTextStyle {
        get => (Style)GetValue(DecorationTextStyleProperty);
        set => SetValue(DecorationTextStyleProperty, value);
    }
    
    public string IconImageAutomationId {
        set => IconImage.AutomationId = value;
    }

    /// <summary>
    /// Only string values reach IconImage, through OnIconImageSourceChanged.
    /// OnBindingContextChanged also applies the current value again.
    /// </summary>
    public static readonly BindableProperty IconImageSourceProperty =
    BindableProperty.Create(
        nameof(IconImageSource),
        typeof(string),
        typeof(DefaultOneRowDisplay),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnIconImageSourceChanged);
    
    public string IconImageSource {
        get => (string)GetValue(IconImageSourceProperty);
        set => SetValue(IconImageSourceProperty, value);
    }
    
    public static readonly BindableProperty IconImageLayoutBoundsProperty =
        BindableProperty.Create(
            propertyName: nameof(IconImageLayoutBounds),
            returnType: typeof(Rect),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: new Rect(0.5, 0.5, 1, 1),
            defaultBindingMode: BindingMode.TwoWay);

    public Rect IconImageLayoutBounds {
        get => (Rect)GetValue(IconImageLayoutBoundsProperty);
        set => SetValue(IconImageLayoutBoundsProperty, value);
    }

    public Thickness MainGridPadding {
        set => MainGrid.Padding = value;
    }
    
    public string MainImageAutomationId {
        set => MainImage.AutomationId = value;
    }

    /// <summary>
    /// Counts in OnCommandChanged's check for whether any command is set. It has no change callback
    /// of its own, so setting only this command does not attach the row recognizer.
    /// </summary>
    public static readonly BindableProperty MainImageErrorCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(MainImageErrorCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay
        );

    public ICommand MainImageErrorCommand {
        get => (ICommand)GetValue(MainImageErrorCommandProperty);
        set => SetValue(MainImageErrorCommandProperty, value);
    }

    public static readonly BindableProperty MainImageSourceProperty =
    BindableProperty.Create(
        nameof(MainImageSource),
        typeof(string),
        typeof(DefaultOneRowDisplay),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnMainImageSourceChanged);
    
    public string MainImageSource {
        get => (string)GetValue(MainImageSourceProperty);
        set => SetValue(MainImageSourceProperty, value);
    }
    
    public static readonly BindableProperty MainImageLayoutBoundsProperty =
        BindableProperty.Create(
            propertyName: nameof(MainImageLayoutBounds),
            returnType: typeof(Rect),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: new Rect(0, 0, 1, 1),
            defaultBindingMode: BindingMode.TwoWay);

    public Rect MainImageLayoutBounds {
        get => (Rect)GetValue(MainImageLayoutBoundsProperty);
        set => SetValue(MainImageLayoutBoundsProperty, value);
    }

    public static readonly BindableProperty PlaceholderBackgroundColorProperty =
        BindableProperty.Create(propertyName: nameof(PlaceholderBackgroundColor),
            returnType: typeof(Color),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: (Color)Application.Current.Resources["Color26"],
            defaultBindingMode: BindingMode.TwoWay);

    public Color PlaceholderBackgroundColor {
        get => (Color)GetValue(PlaceholderBackgroundColorProperty);
        set => SetValue(PlaceholderBackgroundColorProperty, value);
    }
    
    public static readonly BindableProperty PlaceholderTextProperty =
        BindableProperty.Create(propertyName: nameof(PlaceholderText),
            returnType: typeof(string),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay);

    public string PlaceholderText {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }
    
    public string PlaceholderTextAutomationId {
        set => PlaceholderTextLabel.AutomationId = value;
    }
    
    public static readonly BindableProperty PrimaryTextProperty =
        BindableProperty.Create(
            propertyName: nameof(PrimaryText),
            returnType: typeof(string),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay);

    public string PrimaryText {
        get => (string)GetValue(PrimaryTextProperty);
        set => SetValue(PrimaryTextProperty, value);
    }
    
    public string PrimaryTextAutomationId {
        set => PrimaryTextLabel.AutomationId = value;
    }
    
    public Thickness PrimaryTextLabelMargin {
        set => PrimaryTextLabel.Margin = value;
    }

    /// <summary>
    /// Values of zero or less are ignored, and the label keeps its previous WidthRequest.
    /// </summary>
    public double PrimaryTextLabelWidth {
        set {
            if (PrimaryTextLabel.IsAssigned() && value > 0) {
                PrimaryTextLabel.WidthRequest = value;
            }
        }
    }
    
    public Thickness RightImageMargin {
        set => RightImage.Margin = value;
    }

    public static readonly BindableProperty PrimaryTextStyleProperty =
        BindableProperty.Create(
            propertyName: nameof(PrimaryTextStyle),
            returnType: typeof(Style),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: (Style)Application.Current.Resources["DefaultRowTitleStyle"],
            defaultBindingMode: BindingMode.TwoWay);
    
    /// <summary>
    /// The setter sets IsPrimaryStyleAssigned after storing the value. From then on this style wins
    /// over the command-based default for the rest of the control's life.
    /// </summary>
    public Style PrimaryTextStyle {
        get => (Style)GetValue(PrimaryTextStyleProperty);
        set {
            SetValue(PrimaryTextStyleProperty, value);
            IsPrimaryStyleAssigned = true;
        }
    }
    
    /// <summary>
    /// Both indicator counts share OnIndicatorCountChanged, which raises notices for ShowIndicators
    /// and ShowDecorationGrid and recalculates the column layout.
    /// </summary>
    public static readonly BindableProperty RedIndicatorCountProperty =
    BindableProperty.Create(
        propertyName: nameof(RedIndicatorCount),
        returnType: typeof(int),
        declaringType: typeof(DefaultOneRowDisplay),
        defaultValue: 0,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnIndicatorCountChanged);
    
    public int RedIndicatorCount {
        get => (int)GetValue(RedIndicatorCountProperty);
        set => SetValue(RedIndicatorCountProperty, value);
    }
    
    public static readonly BindableProperty RightImageSourceProperty =
        BindableProperty.Create(propertyName: nameof(RightImageSource),
            returnType: typeof(string),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay);
    
    public string RightImageSource {
        get => (string)GetValue(RightImageSourceProperty);
        set => SetValue(RightImageSourceProperty, value);
    }
    
    public static readonly BindableProperty RightImageCommandParameterProperty =
        BindableProperty.Create(propertyName: nameof(RightImageCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Shares OnCommandChanged with Command, so setting only this command also attaches Recognizer
    /// and makes the whole row respond to taps.
    /// </summary>
    public static readonly BindableProperty RightImageCommandProperty =
        BindableProperty.Create(propertyName: nameof(RightImageCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCommandChanged);

    public ICommand? RightImageCommand {
        get => (ICommand)GetValue(RightImageCommandProperty);
        set => SetValue(RightImageCommandProperty, value);
    }

    public object? RightImageCommandParameter {
        get => GetValue(RightImageCommandParameterProperty);
        set => SetValue(RightImageCommandParameterProperty, value);
    }

    /// <summary>
    /// The default, Primary, leaves the width properties in charge. Any other value hands the
    /// column widths to OnDecorationBalanceChanged whenever the decoration grid shows.
    /// </summary>
    public static readonly BindableProperty RowBalanceProperty =
        BindableProperty.Create(
            nameof(RowBalance), 
            typeof(RowDisplayTextBalance), 
            typeof(DefaultOneRowDisplay), 
            RowDisplayTextBalance.Primary,
            BindingMode.TwoWay,
            propertyChanged: OnDecorationBalanceChanged);
    
    public RowDisplayTextBalance RowBalance {
        get => (RowDisplayTextBalance)GetValue(RowBalanceProperty);
        set => SetValue(RowBalanceProperty, value);
    }
    
    /// <summary>
    /// Computed on every read, with no backing field. ShowDecorationText's setter and
    /// OnIndicatorCountChanged raise its change notice.
    /// </summary>
    public bool ShowDecorationGrid => ShowDecorationText || ShowIndicators;
    
    private bool _showDecorationText;
    public bool ShowDecorationText {
        get => _showDecorationText;
        // Raises notices for this property and for ShowDecorationGrid, which depends on it. It
        // then recalculates the columns, because UpdateColumnDefinitions reads ShowDecorationGrid.
        set {
            _showDecorationText = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(ShowDecorationGrid));
            UpdateColumnDefinitions();
        }
    }
    
    private bool _showImageGrid;
    public bool ShowImageGrid {
        get => _showImageGrid;
        set {
            _showImageGrid = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Example: YellowIndicatorCount 0 and RedIndicatorCount 2 gives true. Counts of zero or below
    /// count as none.
    /// </summary>
    public bool ShowIndicators => YellowIndicatorCount > 0 || RedIndicatorCount > 0;

    public static readonly BindableProperty TextLayoutMarginProperty =
        BindableProperty.Create(propertyName: nameof(TextLayoutMargin),
            returnType: typeof(Thickness),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: new Thickness(0),
            defaultBindingMode: BindingMode.TwoWay);
    
    public Thickness TextLayoutMargin {
        get => (Thickness)GetValue(TextLayoutMarginProperty);
        set => SetValue(TextLayoutMarginProperty, value);
    }
    
    public static readonly BindableProperty YellowIndicatorCountProperty =
        BindableProperty.Create(
            propertyName: nameof(YellowIndicatorCount),
            returnType: typeof(int),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIndicatorCountChanged);
    
    public int YellowIndicatorCount {
        get => (int)GetValue(YellowIndicatorCountProperty);
        set => SetValue(YellowIndicatorCountProperty, value);
    }
    
    protected override void OnBindingContextChanged() {
        
        // Clearing each Source first makes both images drop what they showed for the previous
        // binding context. The current IconImageSource and MainImageSource are then applied again.
        IconImage.Source = null;
        IconImage.Source = IconImageSource;
        MainImage.Source = null;
        MainImage.Source = MainImageSource;
        
        base.OnBindingContextChanged();
    }

    public static readonly BindableProperty RightImageHeightRequestProperty =
        BindableProperty.Create(
            propertyName: nameof(RightImageHeight),
            returnType: typeof(double),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: 13.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnRightImageHeightChanged);

    public static readonly BindableProperty RightImageWidthRequestProperty =
        BindableProperty.Create(
            propertyName: nameof(RightImageWidth),
            returnType: typeof(double),
            declaringType: typeof(DefaultOneRowDisplay),
            defaultValue: 8.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnRightImageWidthChanged);

    private static void OnRightImageHeightChanged(BindableObject bindable, object oldValue, object newValue) {
        var display = (DefaultOneRowDisplay)bindable;
        // If the new value is not a double, the previous value is written back, so a value of the
        // wrong type leaves the old height in place.
        display.RightImage.HeightRequest = newValue is double height ? height : (double)oldValue;
    }

    private static void OnRightImageWidthChanged(BindableObject bindable, object oldValue, object newValue) {
        var display = (DefaultOneRowDisplay)bindable;
        display.RightImage.WidthRequest = newValue is double width ? width : (double)oldValue;
    }
    
    private static void OnDecorationBalanceChanged(BindableObject bindable, object oldValue, object newValue) {

        try {
            // Returns without changes when the object is not this control or the value is not a
            // RowDisplayTextBalance, for example null.
            if (bindable is not DefaultOneRowDisplay display || newValue is not RowDisplayTextBalance balance) return;
            
            var decoration = new GridLength(30, GridUnitType.Star);
            var primary = new GridLength(70, GridUnitType.Star);
            var star = GridLength.Star;
            var auto = GridLength.Auto;
            
            switch (balance) {
                // Example: a star primary column with an auto decoration column sizes the
                // decoration to its content and gives the primary column everything left over.
                case var b when b.HasFlag(RowDisplayTextBalance.BalancedDecorationAuto):
                    display.PrimaryTextColumn.Width = star;
                    display.DecorationTextColumn.Width = auto;
                    break;
                case var b when b.HasFlag(RowDisplayTextBalance.BalancedPrimaryAuto):
                    display.PrimaryTextColumn.Width = auto;
                    display.DecorationTextColumn.Width = star;
                    break;
                case var b when b.HasFlag(RowDisplayTextBalance.Balanced):
                    display.PrimaryTextColumn.Width = star;
                    display.DecorationTextColumn.Width = star;
                    break;
                case var b when b.HasFlag(RowDisplayTextBalance.Decoration):
                    display.PrimaryTextColumn.Width = star;
                    display.DecorationTextColumn.Width = auto;
                    break;
                default:
                    display.PrimaryTextColumn.Width = primary;
                    display.DecorationTextColumn.Width = decoration;
                    break;
            }
        }
        catch (Exception e) {
            // Exceptions while setting column widths are written to the console instead of
            // propagating to the caller.
            Console.WriteLine(e);
        }
    }
    
    /// <summary>
    /// A null, empty or blank string hides the label.
    /// </summary>
    private static void OnDecorationTextChanged(BindableObject bindable, object oldValue, object newValue) {
        
        // Returns early when the old and new values are the same reference or the object is not
        // this control.
        if (oldValue == newValue 
            || bindable is not DefaultOneRowDisplay display) return;
    
        // Example: a text of only spaces gives false and hides the decoration text, while "Due"
        // gives true. Setting ShowDecorationText also recalculates the columns.
        display.ShowDecorationText = newValue is string text && !text.IsBlank();
    }


    private static void OnDecorationCommandChanged(BindableObject bindable, object oldValue, object newValue) {
        if (bindable is not DefaultOneRowDisplay display) return;
        
        // Label gestures are rebuilt first, then the default primary style is recomputed, because
        // a decoration command on its own switches the title to the bold style.
        display.SetDecorationTextCommandGestures();
        SetPrimaryTextStyleByCommandsExistence(display);
    }

    private static void OnIconImageSourceChanged(BindableObject bindable, object oldValue, object newValue) {
        // A null or non-string new value leaves the current IconImage source unchanged.
        if (bindable is not DefaultOneRowDisplay display || newValue is not string text) return;
    
        display.IconImage.Source = text;
    }

    private static void OnIndicatorCountChanged(BindableObject bindable, object oldValue, object newValue) {

        if (bindable is not DefaultOneRowDisplay display) return;
        
        // ShowDecorationGrid and ShowIndicators have no stored value, so their notices are raised
        // here by hand whenever either count changes.
        display.OnPropertyChanged(nameof(ShowDecorationGrid));
        display.OnPropertyChanged(nameof(ShowIndicators));
    
        display.UpdateColumnDefinitions(); // Adjust layout when indicators change
    }
    
    private static void OnMainImageSourceChanged(BindableObject bindable, object oldValue, object newValue) {
        if (bindable is not DefaultOneRowDisplay display || newValue is not string text) return;
    
        display.MainImage.Source = text;
    }

    private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue) {
        // When none of the four commands is set, nothing changes here: any recognizer already on
        // SfEffectsView stays attached and the style is not recomputed.
        if (bindable is not DefaultOneRowDisplay display 
            || (display.Command.IsNull() 
                && display.RightImageCommand.IsNull() 
                && display.DecorationCommand.IsNull()
                && display.MainImageErrorCommand.IsNull())) return;
        
        display.SfEffectsView.IsEnabled = true;
        // Clearing first keeps Recognizer attached only once, however often commands change, so
        // one tap runs Command once.
        display.SfEffectsView.GestureRecognizers.Clear();
        display.SfEffectsView.GestureRecognizers.Add(display.Recognizer);
        
        SetPrimaryTextStyleByCommandsExistence(display);
    }

    private static void SetPrimaryTextStyleByCommandsExistence(DefaultOneRowDisplay display) {

        if (display.IsPrimaryStyleAssigned) return;
        
        // Writes through SetValue instead of the PrimaryTextStyle setter, so
        // IsPrimaryStyleAssigned stays false and later command changes can switch the style again.
        // The plain style applies when Command, DecorationCommand and RightImageCommand are all
        // null, and the bold style otherwise. MainImageErrorCommand does not count here.
        display.SetValue(PrimaryTextStyleProperty, display is { Command: null, DecorationCommand: null, RightImageCommand: null }
            ? (Style)Application.Current.Resources["DefaultRowTitleStyle"]
            : (Style)Application.Current.Resources["DefaultRowTitleBoldStyle"]);
    }
    
    private void SetDecorationTextCommandGestures() {
        
        // With no command, only ActOnGestures is cleared. The label's Command and CommandParameter
        // keep whatever was copied to them earlier.
        if (DecorationCommand == null) {
            DecorationTextLabel.ActOnGestures = false;
            return;
        }
        
        DecorationTextLabel.Command = DecorationCommand;
        DecorationTextLabel.CommandParameter = DecorationCommandParameter;
        DecorationTextLabel.ActOnGestures = true;
    }

    private void SetCellLayoutCommandGestures() {
        
        // Called once from the constructor; each extra call would add another handler and run
        // Command once more per tap. Execute runs only when CanExecute returns true for the
        // current CommandParameter.
        Recognizer.Tapped += (_, _) => {
            if (Command?.CanExecute(CommandParameter) == true)
                Command?.Execute(CommandParameter);
        };
    }

    private void AddRightImageGestureRecognizer() {

        var recognizer = new TapGestureRecognizer();
        // The command runs only when CanExecute passes and RightImageSource differs from an empty
        // string. A null source is not equal to string.Empty, so it does not block the command.
        recognizer.Tapped += (_, _) => {
            if (RightImageCommand?.CanExecute(RightImageCommandParameter) == true && RightImageSource != string.Empty)
                RightImageCommand?.Execute(RightImageCommandParameter);
        };
    
        // Clearing first leaves this recognizer as the only one on RightImage.
        RightImage.GestureRecognizers.Clear();
        RightImage.GestureRecognizers.Add(recognizer);
    }
    
    private static void OnColumnWidthChanged(BindableObject bindable, object oldValue, object newValue) {
        if (bindable is DefaultOneRowDisplay control) {
            control.UpdateColumnDefinitions();
        }
    }

    /// <summary>
    /// Writes the column widths from the width properties, or re-applies a non-default RowBalance
    /// layout from OnDecorationBalanceChanged, whenever this runs, for example on a text or
    /// indicator change.
    /// </summary>
    private void UpdateColumnDefinitions() {

        // ShowDecorationGrid is true when the decoration text shows or either indicator count is
        // above zero.
        if (ShowDecorationGrid) {
            if (RowBalance != RowDisplayTextBalance.Primary) {
                // RowBalance is passed as both old and new value because the handler reads only
                // the new value. Returning afterwards stops the width properties from overriding
                // the balance layout.
                OnDecorationBalanceChanged(this, RowBalance, RowBalance);
                return;
            }
            // Example: with the defaults 70* and 30*, a text area 200 units wide gives 140 and 60.
            PrimaryTextColumn.Width = PrimaryTextColumnWidth;
            DecorationTextColumn.Width = DecorationTextColumnWidth;
        }
        else
        {
            // With no decoration text and no indicators, the columns split 93 to 7. Example: 300
            // units of width give 279 and 21.
            PrimaryTextColumn.Width = new GridLength(93, GridUnitType.Star); 
            DecorationTextColumn.Width = new GridLength(7, GridUnitType.Star);
        }
    }
}
