/*
 * Autofit kinds stored as sbyte: NotDefined 0, TextShapeAutoFit 1, NormalAutoFit 2, NoAutoFit 3.
 */
namespace Syncfusion.Presentation
{
    internal enum AutoMarginType : sbyte
    {
        NotDefined = 0,
        TextShapeAutoFit = 1,
        NormalAutoFit = 2,
        NoAutoFit = 3
    }
}
