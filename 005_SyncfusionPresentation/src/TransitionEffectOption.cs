/*
 * Lists the options a presentation transition effect can take, as a single flat enum whose members
 * count up from 0 in declaration order.
 */
namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0, the option every effect accepts.
    /// </summary>
    public enum TransitionEffectOption
    {
        None,
        /// <summary>
        /// No member has an explicit value, so adding or reordering a member renumbers every member
        /// after it; Reverse1Spoke is currently 39.
        /// </summary>
        Left,
        Right,
        Horizontal,
        Vertical,
        Up,
        Down,
        Across,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown,
        ThroughBlack,
        Smoothly,
        In,
        Out,
        Inbounce,
        Outbounce,
        ByObject,
        ByWord,
        ByChar,
        SmoothLeft,
        SmoothRight,
        BlackLeft,
        BlackRight,
        Center,
        StripsIn,
        StripsOut,
        RectangleIn,
        RectangleOut,
        HorizontalIn,
        HorizontalOut,
        VerticalIn,
        VerticalOut,
        Spoke1,
        Spokes2,
        Spokes3,
        Spokes4,
        Spokes8,
        Reverse1Spoke
    }
}
