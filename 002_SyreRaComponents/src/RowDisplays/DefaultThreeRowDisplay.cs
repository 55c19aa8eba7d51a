/*
 * Builds a three-column list row in code: an optional 45 by 45 image, three stacked labels in the
 * star column, and an auto column with the chevron text and chevron image side by side. Every
 * inner control reads its text, decorations, style, visibility or layout from this view's own
 * bindable properties through the private Bind helper, which always uses the view itself as the
 * binding source. A tap recognizer on the main grid checks CanExecute with CommandParameter and
 * then runs Command.
 */
using System.Windows.Input;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A list row of three lines (FirstLabelText, SecondLabelText, ThirdLabelText, each with its own
/// text decorations), an optional image on the left (HasPrimaryImage, PrimaryImageSource), and on
/// the right ChevronText with a chevron while ShowChevron. Tapping the row runs Command with
/// CommandParameter.
/// </summary>
public class DefaultThreeRowDisplay : ContentView
{
    /// <summary>
    /// File name of the chevron image; the constructor assigns it to the image's Source, where the
    /// string is converted to an image source by file name.
    /// </summary>
    public const string ChevronImage = "ic_chevron.png";

    public static readonly BindableProperty FirstLabelTextProperty = BindableProperty.Create(nameof(FirstLabelText), typeof(string), typeof(DefaultThreeRowDisplay));
    public static readonly BindableProperty SecondLabelTextProperty = BindableProperty.Create(nameof(SecondLabelText), typeof(string), typeof(DefaultThreeRowDisplay));
    public static readonly BindableProperty ThirdLabelTextProperty = BindableProperty.Create(nameof(ThirdLabelText), typeof(string), typeof(DefaultThreeRowDisplay));
    /// <summary>
    /// The three decoration properties default to none, so the labels show plain text until a
    /// consumer sets underline or strikethrough.
    /// </summary>
    public static readonly BindableProperty FirstLabelTextDecorationsProperty = BindableProperty.Create(nameof(FirstLabelTextDecorations), typeof(TextDecorations), typeof(DefaultThreeRowDisplay), TextDecorations.None);
    public static readonly BindableProperty SecondLabelTextDecorationsProperty = BindableProperty.Create(nameof(SecondLabelTextDecorations), typeof(TextDecorations), typeof(DefaultThreeRowDisplay), TextDecorations.None);
    public static readonly BindableProperty ThirdLabelTextDecorationsProperty = BindableProperty.Create(nameof(ThirdLabelTextDecorations), typeof(TextDecorations), typeof(DefaultThreeRowDisplay), TextDecorations.None);
    /// <summary>
    /// Bound to the third label's Style, so a consumer can restyle that one line on its own.
    /// </summary>
    public static readonly BindableProperty ThirdLabelTextStyleProperty = BindableProperty.Create(nameof(ThirdLabelTextStyle), typeof(Style), typeof(DefaultThreeRowDisplay));
    public static readonly BindableProperty ChevronTextProperty = BindableProperty.Create(nameof(ChevronText), typeof(string), typeof(DefaultThreeRowDisplay));
    /// <summary>
    /// ShowChevron hides only the chevron image; ChevronText stays visible whatever its value.
    /// </summary>
    public static readonly BindableProperty ShowChevronProperty = BindableProperty.Create(nameof(ShowChevron), typeof(bool), typeof(DefaultThreeRowDisplay), true);
    public static readonly BindableProperty ChevronVerticalOptionsProperty = BindableProperty.Create(nameof(ChevronVerticalOptions), typeof(LayoutOptions), typeof(DefaultThreeRowDisplay), LayoutOptions.Center);
    /// <summary>
    /// HasPrimaryImage defaults to false, so the left image stays hidden even when
    /// PrimaryImageSource is set, until HasPrimaryImage is also set to true.
    /// </summary>
    public static readonly BindableProperty HasPrimaryImageProperty = BindableProperty.Create(nameof(HasPrimaryImage), typeof(bool), typeof(DefaultThreeRowDisplay), false);
    public static readonly BindableProperty PrimaryImageSourceProperty = BindableProperty.Create(nameof(PrimaryImageSource), typeof(ImageSource), typeof(DefaultThreeRowDisplay));
    /// <summary>
    /// The default is 16 on the left and 8 on the other three sides, applied to the main grid
    /// around all three columns.
    /// </summary>
    public static readonly BindableProperty MainGridMarginProperty = BindableProperty.Create(nameof(MainGridMargin), typeof(Thickness), typeof(DefaultThreeRowDisplay), new Thickness(16, 8, 8, 8));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DefaultThreeRowDisplay));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DefaultThreeRowDisplay));

    /// <summary>
    /// Kept as a field, unlike the other two labels, so that ThirdLabelLineBreakMode can reach it
    /// after construction.
    /// </summary>
    private readonly Label _thirdLabel = new() { LineBreakMode = LineBreakMode.TailTruncation };

    public DefaultThreeRowDisplay()
    {
        // The first line is bold, and all three labels truncate at the tail, so long text stays on
        // one line.
        var firstLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold };
        var secondLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
        Bind(firstLabel, Label.TextProperty, nameof(FirstLabelText));
        Bind(firstLabel, Label.TextDecorationsProperty, nameof(FirstLabelTextDecorations));
        Bind(secondLabel, Label.TextProperty, nameof(SecondLabelText));
        Bind(secondLabel, Label.TextDecorationsProperty, nameof(SecondLabelTextDecorations));
        Bind(_thirdLabel, Label.TextProperty, nameof(ThirdLabelText));
        Bind(_thirdLabel, Label.TextDecorationsProperty, nameof(ThirdLabelTextDecorations));
        Bind(_thirdLabel, StyleProperty, nameof(ThirdLabelTextStyle));

        // AspectFill fills the whole square and crops whatever sticks out, so images of any shape
        // show at the same size.
        var primaryImage = new Microsoft.Maui.Controls.Image { WidthRequest = 45, HeightRequest = 45, Aspect = Aspect.AspectFill, Margin = new Thickness(0, 0, 10, 0) };
        Bind(primaryImage, Microsoft.Maui.Controls.Image.SourceProperty, nameof(PrimaryImageSource));
        Bind(primaryImage, IsVisibleProperty, nameof(HasPrimaryImage));

        var chevronText = new Label { HorizontalTextAlignment = TextAlignment.End };
        Bind(chevronText, Label.TextProperty, nameof(ChevronText));
        var chevron = new Microsoft.Maui.Controls.Image { Source = ChevronImage, WidthRequest = 24, HeightRequest = 24 };
        Bind(chevron, IsVisibleProperty, nameof(ShowChevron));
        var chevronLayout = new HorizontalStackLayout { Spacing = 4, Children = { chevronText, chevron } };
        // The binding moves the text and chevron pair together, not the chevron image alone.
        Bind(chevronLayout, VerticalOptionsProperty, nameof(ChevronVerticalOptions));

        var mainGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }
        };
        Bind(mainGrid, MarginProperty, nameof(MainGridMargin));
        mainGrid.Add(primaryImage, 0);
        // The text stack is centered vertically in the star column, which takes the width left
        // over by the image and chevron columns.
        mainGrid.Add(new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Children = { firstLabel, secondLabel, _thirdLabel } }, 1);
        mainGrid.Add(chevronLayout, 2);

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // With no command, or one whose CanExecute is false, the tap does nothing.
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };
        // The recognizer sits on the grid, so a tap anywhere on the image, text or chevron area
        // runs it.
        mainGrid.GestureRecognizers.Add(tap);
        Content = mainGrid;
    }

    public string FirstLabelText { get => (string)GetValue(FirstLabelTextProperty); set => SetValue(FirstLabelTextProperty, value); }
    public string SecondLabelText { get => (string)GetValue(SecondLabelTextProperty); set => SetValue(SecondLabelTextProperty, value); }
    public string ThirdLabelText { get => (string)GetValue(ThirdLabelTextProperty); set => SetValue(ThirdLabelTextProperty, value); }
    public TextDecorations FirstLabelTextDecorations { get => (TextDecorations)GetValue(FirstLabelTextDecorationsProperty); set => SetValue(FirstLabelTextDecorationsProperty, value); }
    public TextDecorations SecondLabelTextDecorations { get => (TextDecorations)GetValue(SecondLabelTextDecorationsProperty); set => SetValue(SecondLabelTextDecorationsProperty, value); }
    public TextDecorations ThirdLabelTextDecorations { get => (TextDecorations)GetValue(ThirdLabelTextDecorationsProperty); set => SetValue(ThirdLabelTextDecorationsProperty, value); }
    public Style ThirdLabelTextStyle { get => (Style)GetValue(ThirdLabelTextStyleProperty); set => SetValue(ThirdLabelTextStyleProperty, value); }
    public string ChevronText { get => (string)GetValue(ChevronTextProperty); set => SetValue(ChevronTextProperty, value); }
    public bool ShowChevron { get => (bool)GetValue(ShowChevronProperty); set => SetValue(ShowChevronProperty, value); }
    public LayoutOptions ChevronVerticalOptions { get => (LayoutOptions)GetValue(ChevronVerticalOptionsProperty); set => SetValue(ChevronVerticalOptionsProperty, value); }
    public bool HasPrimaryImage { get => (bool)GetValue(HasPrimaryImageProperty); set => SetValue(HasPrimaryImageProperty, value); }
    public ImageSource PrimaryImageSource { get => (ImageSource)GetValue(PrimaryImageSourceProperty); set => SetValue(PrimaryImageSourceProperty, value); }
    public Thickness MainGridMargin { get => (Thickness)GetValue(MainGridMarginProperty); set => SetValue(MainGridMarginProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    /// <summary>
    /// Set-only with no bindable property behind it: it writes straight to the third label and
    /// cannot be bound or read back.
    /// </summary>
    public LineBreakMode ThirdLabelLineBreakMode { set => _thirdLabel.LineBreakMode = value; }

    /// <summary>
    /// Using this view as the source keeps the inner controls tied to the row's own properties;
    /// without it, they would resolve the path against the BindingContext that the row inherits.
    /// </summary>
    private void Bind(BindableObject target, BindableProperty property, string path)
    {
        target.SetBinding(property, new Binding(path, source: this));
    }
}
