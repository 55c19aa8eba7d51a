// Stand-in for the Syncfusion.Drawing types that Syncfusion.Presentation's IPresentationHelper
// (SizeF, Font, FontStyle, Matrix, MatrixOrder) and Syncfusion.Maui.PdfViewer's form fields and
// gesture arguments (SizeF, RectangleF, PointF) name. Only the members those files read are here.
namespace Syncfusion.Drawing
{
    public struct SizeF
    {
        public float Width { get; set; }

        public float Height { get; set; }
    }

    public struct PointF
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public struct RectangleF
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class Font
    {
    }

    [System.Flags]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }

    /// <summary>
    /// A reference type: IPresentationHelper changes the passed matrix in place.
    /// </summary>
    public class Matrix
    {
    }

    public enum MatrixOrder
    {
        Prepend = 0,
        Append = 1
    }
}
