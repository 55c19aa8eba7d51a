/*
 * Public arrowhead lengths stored as sbyte, from None at 0 to Long at 3.
 */
namespace Syncfusion.Presentation
{
    public enum ArrowheadLength : sbyte
    {
        None        = 0,
        Short       = 1,
        Medium      = 2,
        Long        = 3
    }
}
