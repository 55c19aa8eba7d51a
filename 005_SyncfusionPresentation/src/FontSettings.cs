namespace Syncfusion.Presentation
{
    /// <summary>
    /// The font settings IPresentationHelper measures text with.
    /// </summary>
    public class FontSettings
    {
    }
}
