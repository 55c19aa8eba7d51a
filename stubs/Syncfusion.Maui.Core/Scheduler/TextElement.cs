// Stand-in for Syncfusion.Maui.Graphics.Internals' ITextElement, StringExtensions.Measure and the
// canvas DrawText extension, as the scheduler calls them. Without a platform text engine, a string is
// measured from its length and font size.
namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>
    /// The font and colour of a text.
    /// </summary>
    public interface ITextElement
    {
        FontAttributes FontAttributes { get; }

        string FontFamily { get; }

        double FontSize { get; }

        Color TextColor { get; }
    }

    public static class StringExtensions
    {
        // The average width of a character relative to the font size, and the line height.
        const double CharacterWidthFactor = 0.55;
        const double LineHeightFactor = 1.2;

        /// <summary>
        /// Measures a one-line text in the font size; bold text is a tenth wider.
        /// </summary>
        public static Size Measure(this string text, float fontSize, FontAttributes attributes = FontAttributes.None, string fontFamily = null)
        {
            if (string.IsNullOrEmpty(text))
                return new Size(0, fontSize * LineHeightFactor);
            var width = text.Length * fontSize * CharacterWidthFactor;
            if (attributes.HasFlag(FontAttributes.Bold))
                width *= 1.1;
            return new Size(width, fontSize * LineHeightFactor);
        }

        /// <summary>
        /// Measures a one-line text in the text element's font.
        /// </summary>
        public static Size Measure(this string text, ITextElement textElement)
        {
            return Measure(text, (float)textElement.FontSize, textElement.FontAttributes, textElement.FontFamily);
        }
    }

    public static class CanvasExtensions
    {
        /// <summary>
        /// Draws the text in the rectangle with the text element's font and colour.
        /// </summary>
        public static void DrawText(this ICanvas canvas, string text, Rect rect, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, ITextElement textElement)
        {
            canvas.SaveState();
            canvas.FontColor = textElement.TextColor;
            canvas.FontSize = (float)textElement.FontSize;
            canvas.Font = new Microsoft.Maui.Graphics.Font(textElement.FontFamily, textElement.FontAttributes.HasFlag(FontAttributes.Bold) ? FontWeights.Bold : FontWeights.Regular,
                textElement.FontAttributes.HasFlag(FontAttributes.Italic) ? FontStyleType.Italic : FontStyleType.Normal);
            canvas.DrawString(text, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, horizontalAlignment, verticalAlignment);
            canvas.RestoreState();
        }
    }
}
