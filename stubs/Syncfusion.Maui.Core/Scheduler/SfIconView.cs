// Stand-in for Syncfusion.Maui.Core's SfIcon, SemanticsNode, SfIconView and SfIconButton, as the
// scheduler's header calls them: an icon with a text, and a button that holds one and reports a click
// with the icon's text.
using Syncfusion.Maui.Graphics.Internals;
using ITextElement = Syncfusion.Maui.Graphics.Internals.ITextElement;

namespace Syncfusion.Maui.Core
{
    /// <summary>
    /// The icons an SfIconView draws.
    /// </summary>
    public enum SfIcon
    {
        WeekNumber,
        ChevronDown,
        DividerView,
        MoreIconViewHorizontal,
        Today,
        CalendarToday,
    }

    /// <summary>
    /// What a screen reader is told of a view, and what it may do with it.
    /// </summary>
    public class SemanticsNode
    {
        public int Id { get; set; }

        public Rect Bounds { get; set; }

        public string Text { get; set; }

        public bool IsTouchEnabled { get; set; }

        public Action<SemanticsNode> OnClick { get; set; }
    }

    /// <summary>
    /// Draws an icon with a text in a text style, with a border and a highlight when selected.
    /// </summary>
    public class SfIconView : SfView
    {
        readonly Func<double, string, string> trimText;
        string originalText;

        public SfIconView(SfIcon icon, ITextElement textStyle, string text, Color borderColor, Color highlightColor, bool showBorder = false, bool isRTL = false,
            Func<double, string, string> trimText = null, bool isOpen = false, SemanticsNode semanticsNode = null, Color highlightTextColor = null)
        {
            Icon = icon;
            TextStyle = textStyle;
            originalText = text;
            Text = text;
            BorderColor = showBorder ? borderColor : null;
            HighlightColor = highlightColor;
            HighlightTextColor = highlightTextColor;
            IsOpen = isOpen;
            this.trimText = trimText;
            SemanticsNode = semanticsNode;
            FlowDirection = isRTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            DrawingOrder = DrawingOrder.AboveContent;
        }

        public SfIcon Icon { get; }

        public string Text { get; set; }

        public ITextElement TextStyle { get; private set; }

        public Color BorderColor { get; set; }

        public Color HighlightColor { get; set; }

        public Color HighlightTextColor { get; set; }

        public bool IsSelected { get; set; }

        public bool IsOpen { get; set; }

        public SemanticsNode SemanticsNode { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the view is shown.
        /// </summary>
        public bool Visibility
        {
            get => IsVisible;
            set => IsVisible = value;
        }

        /// <summary>
        /// Takes a new text style and draws again.
        /// </summary>
        public void UpdateStyle(ITextElement textStyle)
        {
            TextStyle = textStyle;
            InvalidateDrawable();
        }

        /// <summary>
        /// Tells the screen reader the new text, and a hint where one is given.
        /// </summary>
        public void UpdateSemantics(string text, string hint = null)
        {
            if (SemanticsNode != null)
                SemanticsNode.Text = text;
            SemanticProperties.SetDescription(this, text);
            if (hint != null)
                SemanticProperties.SetHint(this, hint);
        }

        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            var size = string.IsNullOrEmpty(Text) ? new Size(TextStyle.FontSize * 1.5, TextStyle.FontSize * 1.5) : Text.Measure(TextStyle);
            return new Size(double.IsFinite(widthConstraint) ? Math.Min(widthConstraint, size.Width) : size.Width, double.IsFinite(heightConstraint) ? heightConstraint : size.Height);
        }

        protected override Size ArrangeContent(Rect bounds)
        {
            // The text is shortened to the width the view is given.
            if (trimText != null)
                Text = trimText(bounds.Width, originalText);
            return bounds.Size;
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (IsSelected && HighlightColor != null)
            {
                canvas.FillColor = HighlightColor;
                canvas.FillRectangle(dirtyRect);
            }

            if (BorderColor != null)
            {
                canvas.StrokeColor = BorderColor;
                canvas.DrawRectangle(dirtyRect);
            }

            if (!string.IsNullOrEmpty(Text))
                canvas.DrawText(Text, dirtyRect, HorizontalAlignment.Center, VerticalAlignment.Center, TextStyle);
        }
    }

    /// <summary>
    /// A button holding an SfIconView in an effects view; a touch on it reports a click with the
    /// icon's text.
    /// </summary>
    public class SfIconButton : ContentView
    {
        public SfIconButton(SfIconView iconView, bool showHoverEffect = true, bool showTouchEffect = true, bool isCircle = false)
        {
            EffectsView = new SfEffectsView { Content = iconView };
            EffectsView.TouchUp += (_, _) => Clicked?.Invoke(iconView.Text);
            Content = EffectsView;
        }

        public SfEffectsView EffectsView { get; }

        /// <summary>
        /// Gets or sets what runs on a click, given the icon's text.
        /// </summary>
        public Action<string> Clicked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the button is shown.
        /// </summary>
        public bool Visibility
        {
            get => IsVisible;
            set => IsVisible = value;
        }

        /// <summary>
        /// Gives the icon a new text style.
        /// </summary>
        public void UpdateStyle(ITextElement textStyle)
        {
            (EffectsView.Content as SfIconView)?.UpdateStyle(textStyle);
        }
    }

    /// <summary>
    /// The highlight background of an effects view, kept with the view.
    /// </summary>
    public static class EffectsViewHighlight
    {
        public static readonly BindableProperty HighlightBackgroundProperty =
            BindableProperty.CreateAttached("HighlightBackground", typeof(Brush), typeof(EffectsViewHighlight), null);

        extension(SfEffectsView view)
        {
            /// <summary>
            /// Gets or sets the background the view shows while it is hovered or pressed.
            /// </summary>
            public Brush HighlightBackground
            {
                get => (Brush)view.GetValue(HighlightBackgroundProperty);
                set => view.SetValue(HighlightBackgroundProperty, value);
            }
        }
    }
}
