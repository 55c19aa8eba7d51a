// Stand-in for the Syncfusion.Pdf.Graphics types that Syncfusion.Maui.PdfViewer's form fields
// read: colours, pens, brushes, fonts and text alignment of a field.
namespace Syncfusion.Pdf.Graphics
{
    public struct PdfColor
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }

    public class PdfPen
    {
        public PdfColor Color { get; set; }
    }

    public class PdfBrush
    {
    }

    public class PdfFont
    {
        public float Size { get; set; }
    }

    public enum PdfTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}
