/*
 * Builds a four-column list row in code: a 45 by 45 image square, a star column with the primary
 * and secondary text, a decoration label, and a right image. The square layers a placeholder
 * label, an icon, the main image and an overlay in one cell on a placeholder background color. All
 * inner controls read this view's own bindable properties through bindings with the view as
 * source. Two of them pass through the HasText and IsSet converters to hide the secondary label
 * and right image when they have nothing to show. A tap on the main grid runs Command after
 * CanExecute, both with CommandParameter, and OnBindingContextChanged can copy the image sources
 * again for recycled rows.
 */
using System.Windows.Input;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A list row: an optional image square on the left (MainImageSource, or PlaceholderText on
/// PlaceholderBackgroundColor while there is no image, with IconImageSource and
/// OverlayImageSource over it), PrimaryText above SecondaryText, and DecorationText and
/// RightImageSource on the right. Tapping the row runs Command with CommandParameter.
/// </summary>
public class DefaultTwoRowDisplay : ContentView
{
    public static readonly BindableProperty PrimaryTextProperty = BindableProperty.Create(nameof(PrimaryText), typeof(string), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty SecondaryTextProperty = BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty DecorationTextProperty = BindableProperty.Create(nameof(DecorationText), typeof(string), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty PrimaryTextStyleProperty = BindableProperty.Create(nameof(PrimaryTextStyle), typeof(Style), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty SecondaryTextStyleProperty = BindableProperty.Create(nameof(SecondaryTextStyle), typeof(Style), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty DecorationTextStyleProperty = BindableProperty.Create(nameof(DecorationTextStyle), typeof(Style), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty MainImageSourceProperty = BindableProperty.Create(nameof(MainImageSource), typeof(ImageSource), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty OverlayImageSourceProperty = BindableProperty.Create(nameof(OverlayImageSource), typeof(ImageSource), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty RightImageSourceProperty = BindableProperty.Create(nameof(RightImageSource), typeof(ImageSource), typeof(DefaultTwoRowDisplay));
    /// <summary>
    /// Transparent by default, so the square shows whatever is behind the row until a color is set.
    /// </summary>
    public static readonly BindableProperty PlaceholderBackgroundColorProperty = BindableProperty.Create(nameof(PlaceholderBackgroundColor), typeof(Color), typeof(DefaultTwoRowDisplay), Colors.Transparent);
    public static readonly BindableProperty CellGridBackgroundColorProperty = BindableProperty.Create(nameof(CellGridBackgroundColor), typeof(Color), typeof(DefaultTwoRowDisplay));
    /// <summary>
    /// ShowImageGrid hides the whole square with every layer in it; it starts visible.
    /// </summary>
    public static readonly BindableProperty ShowImageGridProperty = BindableProperty.Create(nameof(ShowImageGrid), typeof(bool), typeof(DefaultTwoRowDisplay), true);
    public static readonly BindableProperty LabelVerticalOptionsProperty = BindableProperty.Create(nameof(LabelVerticalOptions), typeof(LayoutOptions), typeof(DefaultTwoRowDisplay), LayoutOptions.Center);
    public static readonly BindableProperty ChevronVerticalOptionsProperty = BindableProperty.Create(nameof(ChevronVerticalOptions), typeof(LayoutOptions), typeof(DefaultTwoRowDisplay), LayoutOptions.Center);
    /// <summary>
    /// Defaults to 16 on the left and 8 on the right with no vertical margin. TextLayoutMargin adds
    /// 8 above and below the text instead, and DecorationLayoutMargin puts 8 to the left of the
    /// decoration label.
    /// </summary>
    public static readonly BindableProperty MainGridMarginProperty = BindableProperty.Create(nameof(MainGridMargin), typeof(Thickness), typeof(DefaultTwoRowDisplay), new Thickness(16, 0, 8, 0));
    public static readonly BindableProperty TextLayoutMarginProperty = BindableProperty.Create(nameof(TextLayoutMargin), typeof(Thickness), typeof(DefaultTwoRowDisplay), new Thickness(0, 8));
    public static readonly BindableProperty DecorationLayoutMarginProperty = BindableProperty.Create(nameof(DecorationLayoutMargin), typeof(Thickness), typeof(DefaultTwoRowDisplay), new Thickness(8, 0, 0, 0));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DefaultTwoRowDisplay));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DefaultTwoRowDisplay));

    private readonly Label _primaryTextLabel = new() { LineBreakMode = LineBreakMode.TailTruncation };
    private readonly Label _secondaryTextLabel = new() { LineBreakMode = LineBreakMode.TailTruncation };
    /// <summary>
    /// Centered vertically and aligned to its right edge, in an auto column just left of the right
    /// image.
    /// </summary>
    private readonly Label _decorationTextLabel = new() { VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End };
    /// <summary>
    /// Centered in the square, so short placeholder text sits in the middle of the colored
    /// background.
    /// </summary>
    private readonly Label _placeholderTextLabel = new() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
    private readonly Microsoft.Maui.Controls.Image _mainImage = new() { Aspect = Aspect.AspectFill };
    /// <summary>
    /// The icon is 24 wide and centered, smaller than the square, so it shows as a symbol on the
    /// background rather than filling it.
    /// </summary>
    private readonly Microsoft.Maui.Controls.Image _iconImage = new() { Aspect = Aspect.AspectFit, WidthRequest = 24, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
    private readonly Microsoft.Maui.Controls.Image _overlayImage = new() { Aspect = Aspect.AspectFit };
    private readonly Microsoft.Maui.Controls.Image _rightImage = new() { WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(8, 0, 0, 0) };

    public DefaultTwoRowDisplay()
    {
        Bind(_primaryTextLabel, Label.TextProperty, nameof(PrimaryText));
        Bind(_primaryTextLabel, StyleProperty, nameof(PrimaryTextStyle));
        Bind(_secondaryTextLabel, Label.TextProperty, nameof(SecondaryText));
        Bind(_secondaryTextLabel, StyleProperty, nameof(SecondaryTextStyle));
        // SecondaryText is bound a second time, through HasText: the label is visible only while
        // the text is non-empty. A null or empty value therefore removes the line and leaves the
        // primary text alone in the stack.
        _secondaryTextLabel.SetBinding(IsVisibleProperty, new Binding(nameof(SecondaryText), source: this, converter: HasText));
        Bind(_decorationTextLabel, Label.TextProperty, nameof(DecorationText));
        Bind(_decorationTextLabel, StyleProperty, nameof(DecorationTextStyle));
        Bind(_decorationTextLabel, MarginProperty, nameof(DecorationLayoutMargin));
        Bind(_placeholderTextLabel, Label.TextProperty, nameof(PlaceholderText));
        Bind(_mainImage, Microsoft.Maui.Controls.Image.SourceProperty, nameof(MainImageSource));
        Bind(_iconImage, Microsoft.Maui.Controls.Image.SourceProperty, nameof(IconImageSource));
        Bind(_overlayImage, Microsoft.Maui.Controls.Image.SourceProperty, nameof(OverlayImageSource));
        Bind(_rightImage, Microsoft.Maui.Controls.Image.SourceProperty, nameof(RightImageSource));
        // ChevronVerticalOptions sets only the right image's vertical position; the decoration
        // label stays centered.
        Bind(_rightImage, VerticalOptionsProperty, nameof(ChevronVerticalOptions));
        // Through IsSet, the right image is hidden while RightImageSource is null, so no blank 24
        // wide slot is left at the right edge.
        _rightImage.SetBinding(IsVisibleProperty, new Binding(nameof(RightImageSource), source: this, converter: IsSet));

        // The square is centered vertically and leaves 10 before the text; its size stays the same
        // whether it shows an image or only the placeholder.
        var imageGrid = new Grid { WidthRequest = 45, HeightRequest = 45, Margin = new Thickness(0, 0, 10, 0), VerticalOptions = LayoutOptions.Center };
        // The placeholder color is the square's own background, so it shows wherever no image
        // covers it.
        Bind(imageGrid, BackgroundColorProperty, nameof(PlaceholderBackgroundColor));
        Bind(imageGrid, IsVisibleProperty, nameof(ShowImageGrid));
        // Children added to one grid cell are drawn in the order they are added, later ones over
        // earlier ones: the main image covers the placeholder text and icon once its source loads,
        // and the overlay lies on top of everything. Example: with no MainImageSource, the
        // placeholder text and icon show on the background color; with one, the image hides them.
        imageGrid.Add(_placeholderTextLabel);
        imageGrid.Add(_iconImage);
        imageGrid.Add(_mainImage);
        imageGrid.Add(_overlayImage);

        var textLayout = new VerticalStackLayout { Children = { _primaryTextLabel, _secondaryTextLabel } };
        // LabelVerticalOptions places the text block within its column, centered against the
        // square by default.
        Bind(textLayout, VerticalOptionsProperty, nameof(LabelVerticalOptions));
        Bind(textLayout, MarginProperty, nameof(TextLayoutMargin));

        // The square and the last two parts take only the width they need, and the star column
        // gives the text the rest, so long text is truncated at its tail instead of pushing the
        // right side out.
        var mainGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) }
        };
        Bind(mainGrid, MarginProperty, nameof(MainGridMargin));
        // CellGridBackgroundColor colors the grid only inside MainGridMargin; it has no default,
        // so nothing is painted until it is set.
        Bind(mainGrid, BackgroundColorProperty, nameof(CellGridBackgroundColor));
        mainGrid.Add(imageGrid, 0);
        mainGrid.Add(textLayout, 1);
        mainGrid.Add(_decorationTextLabel, 2);
        mainGrid.Add(_rightImage, 3);

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };
        // The recognizer sits on the main grid, so a tap on any column runs the command; a null
        // Command, or CanExecute returning false, makes the tap do nothing.
        mainGrid.GestureRecognizers.Add(tap);
        Content = mainGrid;
    }

    public string PrimaryText { get => (string)GetValue(PrimaryTextProperty); set => SetValue(PrimaryTextProperty, value); }
    public string SecondaryText { get => (string)GetValue(SecondaryTextProperty); set => SetValue(SecondaryTextProperty, value); }
    public string DecorationText { get => (string)GetValue(DecorationTextProperty); set => SetValue(DecorationTextProperty, value); }
    public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
    public Style PrimaryTextStyle { get => (Style)GetValue(PrimaryTextStyleProperty); set => SetValue(PrimaryTextStyleProperty, value); }
    public Style SecondaryTextStyle { get => (Style)GetValue(SecondaryTextStyleProperty); set => SetValue(SecondaryTextStyleProperty, value); }
    public Style DecorationTextStyle { get => (Style)GetValue(DecorationTextStyleProperty); set => SetValue(DecorationTextStyleProperty, value); }
    public ImageSource MainImageSource { get => (ImageSource)GetValue(MainImageSourceProperty); set => SetValue(MainImageSourceProperty, value); }
    public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
    public ImageSource OverlayImageSource { get => (ImageSource)GetValue(OverlayImageSourceProperty); set => SetValue(OverlayImageSourceProperty, value); }
    public ImageSource RightImageSource { get => (ImageSource)GetValue(RightImageSourceProperty); set => SetValue(RightImageSourceProperty, value); }
    public Color PlaceholderBackgroundColor { get => (Color)GetValue(PlaceholderBackgroundColorProperty); set => SetValue(PlaceholderBackgroundColorProperty, value); }
    public Color CellGridBackgroundColor { get => (Color)GetValue(CellGridBackgroundColorProperty); set => SetValue(CellGridBackgroundColorProperty, value); }
    public bool ShowImageGrid { get => (bool)GetValue(ShowImageGridProperty); set => SetValue(ShowImageGridProperty, value); }
    public LayoutOptions LabelVerticalOptions { get => (LayoutOptions)GetValue(LabelVerticalOptionsProperty); set => SetValue(LabelVerticalOptionsProperty, value); }
    public LayoutOptions ChevronVerticalOptions { get => (LayoutOptions)GetValue(ChevronVerticalOptionsProperty); set => SetValue(ChevronVerticalOptionsProperty, value); }
    public Thickness MainGridMargin { get => (Thickness)GetValue(MainGridMarginProperty); set => SetValue(MainGridMarginProperty, value); }
    public Thickness TextLayoutMargin { get => (Thickness)GetValue(TextLayoutMarginProperty); set => SetValue(TextLayoutMarginProperty, value); }
    public Thickness DecorationLayoutMargin { get => (Thickness)GetValue(DecorationLayoutMarginProperty); set => SetValue(DecorationLayoutMarginProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    /// <summary>
    /// These set-only properties write straight to the inner controls and have no bindable
    /// property, so they cannot be bound or read back.
    /// </summary>
    public string PrimaryTextAutomationId { set => _primaryTextLabel.AutomationId = value; }
    public string SecondaryTextAutomationId { set => _secondaryTextLabel.AutomationId = value; }
    public string DecorationTextAutomationId { set => _decorationTextLabel.AutomationId = value; }
    public string PlaceholderTextAutomationId { set => _placeholderTextLabel.AutomationId = value; }
    /// <summary>
    /// ImageAutomationId names the main image only, not the square or its other layers.
    /// </summary>
    public string ImageAutomationId { set => _mainImage.AutomationId = value; }
    public LineBreakMode PrimaryTextLabelLineBreakMode { set => _primaryTextLabel.LineBreakMode = value; }
    public LineBreakMode SecondaryTextLabelLineBreakMode { set => _secondaryTextLabel.LineBreakMode = value; }

    /// <summary>
    /// In a recycled list row, sets the images again from their properties each time the row
    /// gets a new item, so an image of the previous item is not left showing.
    /// </summary>
    public bool SetImageSourcesOnBindingContextChanged { get; set; }

    /// <summary>
    /// Runs when the row gets a new BindingContext. The base call comes first so bindings take the
    /// new context; then, when the flag is on, each image's Source is assigned the current value of
    /// its property. The flag defaults to false, so by default nothing happens beyond the base
    /// call.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (!SetImageSourcesOnBindingContextChanged) return;

        _mainImage.Source = MainImageSource;
        _iconImage.Source = IconImageSource;
        _overlayImage.Source = OverlayImageSource;
        _rightImage.Source = RightImageSource;
    }

    /// <summary>
    /// Static and shared by all rows; as static fields, they are created before the first
    /// constructor uses them in a binding. HasText gives true only for a non-empty string, so null,
    /// an empty string and any non-string value all hide the label.
    /// </summary>
    internal static readonly IValueConverter HasText = new FuncConverter(value => !string.IsNullOrEmpty(value as string));
    /// <summary>
    /// IsSet gives true for any non-null value, whatever kind of image source it is.
    /// </summary>
    internal static readonly IValueConverter IsSet = new FuncConverter(value => value is not null);

    /// <summary>
    /// The view itself is the source, so the path is read from the row's own properties and not
    /// from the BindingContext it inherits.
    /// </summary>
    private void Bind(BindableObject target, BindableProperty property, string path)
    {
        target.SetBinding(property, new Binding(path, source: this));
    }
}
