namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class serves as the arguments while invoking the <see cref="SfPdfViewer.ModalViewAppearing"/> event.
    /// </summary>
    public class AnnotationModalViewAppearingEventArgs : ModalViewAppearingEventArgs
    {
        /// <summary>
        /// Gets the arguments of the annotation modal view appearing event.
        /// </summary>
        private readonly Annotation annotation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationModalViewAppearingEventArgs"/> class.
        /// </summary>
        /// <param name="e">Returns type of <see cref="Annotation"/>.</param>
        internal AnnotationModalViewAppearingEventArgs(Annotation e)
        {
            // The annotation is kept in a private field and exposed through the Annotation property.
            this.annotation = e;
        }

        /// <summary>
        /// Gets the annotation for which the modal view is appearing.
        /// </summary>
        public Annotation Annotation => annotation;
    }
}
