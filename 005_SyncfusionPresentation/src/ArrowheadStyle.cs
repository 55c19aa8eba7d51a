/*
 * Public arrowhead styles stored as sbyte, numbered explicitly from None at 0 to ArrowOpen at 5.
 */
namespace Syncfusion.Presentation
{
    public enum ArrowheadStyle : sbyte
    {
        None            = 0,
        Arrow           = 1,
        ArrowStealth    = 2,
        ArrowDiamond    = 3,
        ArrowOval       = 4,
        ArrowOpen       = 5
    }
}
