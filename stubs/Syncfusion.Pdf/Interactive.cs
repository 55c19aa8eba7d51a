// Stand-in for the Syncfusion.Pdf.Interactive types that Syncfusion.Maui.PdfViewer's form fields
// name: a field's visibility, a check box's style and a button's go-to action.
namespace Syncfusion.Pdf.Interactive
{
    public enum PdfFormFieldVisibility
    {
        Visible,
        Hidden
    }

    public enum CheckBoxStyle
    {
        Check,
        Circle,
        Cross,
        Diamond,
        Square,
        Star
    }

    public class PdfDestination
    {
    }

    public class PdfAction
    {
    }

    /// <summary>
    /// An action that moves the view to Destination.
    /// </summary>
    public class PdfGoToAction : PdfAction
    {
        public PdfDestination Destination { get; set; }
    }
}
