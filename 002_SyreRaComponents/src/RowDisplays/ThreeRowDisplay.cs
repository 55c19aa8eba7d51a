/*
 * Lays out three labels, bound to the control's own properties, in a two-by-two grid built once in
 * the constructor: top text in the top-left cell, middle text below it, right text in the
 * bottom-right cell. The top-right cell is always empty.
 */
namespace SyreRa.Components.RowDisplays;

/// <summary>
/// Row in two columns: LeftTopText over LeftMiddleText on the left, RightMiddleText on the
/// right level with the middle line.
/// </summary>
public class ThreeRowDisplay : ContentView
{
    public static readonly BindableProperty LeftTopTextProperty = BindableProperty.Create(nameof(LeftTopText), typeof(string), typeof(ThreeRowDisplay));
    public static readonly BindableProperty LeftMiddleTextProperty = BindableProperty.Create(nameof(LeftMiddleText), typeof(string), typeof(ThreeRowDisplay));
    public static readonly BindableProperty RightMiddleTextProperty = BindableProperty.Create(nameof(RightMiddleText), typeof(string), typeof(ThreeRowDisplay));

    public ThreeRowDisplay()
    {
        // Tail truncation cuts long text with an ellipsis, so it does not wrap onto more lines.
        var leftTop = new Label { FontAttributes = FontAttributes.Bold, LineBreakMode = LineBreakMode.TailTruncation };
        leftTop.SetBinding(Label.TextProperty, new Binding(nameof(LeftTopText), source: this));
        var leftMiddle = new Label { LineBreakMode = LineBreakMode.TailTruncation };
        leftMiddle.SetBinding(Label.TextProperty, new Binding(nameof(LeftMiddleText), source: this));
        var rightMiddle = new Label { HorizontalTextAlignment = TextAlignment.End };
        rightMiddle.SetBinding(Label.TextProperty, new Binding(nameof(RightMiddleText), source: this));

        // The right column is Auto, so it takes the width of its text first. The left labels get
        // only the remaining Star width and truncate within it.
        var grid = new Grid
        {
            Padding = new Thickness(16, 8),
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
        };
        grid.Add(leftTop, 0, 0);
        grid.Add(leftMiddle, 0, 1);
        // Row 1, column 1: level with the middle line, never with the top one.
        grid.Add(rightMiddle, 1, 1);
        Content = grid;
    }

    public string LeftTopText { get => (string)GetValue(LeftTopTextProperty); set => SetValue(LeftTopTextProperty, value); }
    public string LeftMiddleText { get => (string)GetValue(LeftMiddleTextProperty); set => SetValue(LeftMiddleTextProperty, value); }
    public string RightMiddleText { get => (string)GetValue(RightMiddleTextProperty); set => SetValue(RightMiddleTextProperty, value); }
}
