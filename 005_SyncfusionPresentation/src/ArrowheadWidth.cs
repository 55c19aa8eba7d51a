/*
 * Public arrowhead widths stored as sbyte, from None at 0 to Wide at 3.
 */
namespace Syncfusion.Presentation
{
    public enum ArrowheadWidth : sbyte
    {
        None    = 0,
        Narrow  = 1,
        Medium  = 2,
        Wide    = 3
    }
}
