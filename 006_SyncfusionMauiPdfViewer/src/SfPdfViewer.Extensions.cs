namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;

    /// <summary>
    /// An extension File for SfPdfViewer
    /// </summary>
    internal static class SfPdfViewerExtensions
    {
        /// <summary>
        /// Sets the properties for the view element needed for the accessibility features.
        /// </summary>
        /// <param name="view">The view element for which the properties will be set.</param>
        /// <param name="name">The name to be set as the accessible name.</param>
        /// <param name="hint">The hint text to be set.</param>
        /// <param name="headingLevel">The semantic heading level for accessibility.</param>
        /// <returns>The view element with the updated accessibility properties.</returns>
        internal static View SetAccessibility(this View view, string name = "", string hint = "", SemanticHeadingLevel headingLevel = SemanticHeadingLevel.None)
        {
            // An explicit name takes priority over any text the view already shows.
            if (!string.IsNullOrEmpty(name))
            {
                // The description set here is the text a screen reader announces for the view.
                SemanticProperties.SetDescription(view, name);
            }
            else if (view is IText text)
            {
                // When no name is given, a text view falls back to its own text. A view that is
                // not text keeps its existing description.
                SemanticProperties.SetDescription(view, text.Text);
            }

            // An empty hint leaves any hint that was set earlier unchanged instead of clearing it.
            if (!string.IsNullOrEmpty(hint))
            {
                SemanticProperties.SetHint(view, hint);
            }

            // None is the default, so the heading level is written only when a caller asks for
            // one.
            if (headingLevel != SemanticHeadingLevel.None)
            {
                SemanticProperties.SetHeadingLevel(view, headingLevel);
            }

            // The same view is returned so calls can be chained during view construction.
            return view;
        }
    }
}
