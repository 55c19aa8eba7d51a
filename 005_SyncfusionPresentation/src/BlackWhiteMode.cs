/*
 * Black-and-white modes stored as sbyte. Every value is explicit, from None at 0 to Hidden at 11,
 * so reordering the members does not change their numbers.
 */
namespace Syncfusion.Presentation
{
    internal enum BlackWhiteMode : sbyte
    {
        None        = 0,
        Clear       = 1,
        Auto        = 2,
        Gray        = 3,
        LightGray   = 4,
        InverseGray = 5,
        GrayWhite   = 6,
        BlackGray   = 7,
        BlackWhite  = 8,
        Black       = 9,
        White       = 10,
        Hidden      = 11
    }
}
