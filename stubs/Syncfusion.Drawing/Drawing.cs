// Stand-in for the Syncfusion.Drawing types that Syncfusion.Presentation's IPresentationHelper
// names (SizeF, Font, FontStyle, Matrix, MatrixOrder). Its brought-in files only pass these
// types through abstract members, so they carry no members until a caller needs one.
namespace Syncfusion.Drawing
{
    public struct SizeF
    {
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
