namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Values shared by the annotation and form field code.
    /// </summary>
    internal static class AnnotationConstants
    {
        /// <summary>
        /// Gets or sets the factor from PDF page units to view units; the document manager sets it
        /// when it sizes the pages for the screen, and it is 1 until then.
        /// </summary>
        internal static double PageSizeMultiplier { get; set; } = 1;

        /// <summary>
        /// Gets or sets the viewer's current zoom factor, which the form field views scale their
        /// accessibility bounds by; 1 until the viewer zooms.
        /// </summary>
        internal static double ZoomFactor { get; set; } = 1;
    }
}
