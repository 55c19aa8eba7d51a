namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0; the four corners follow.
    /// </summary>
    public enum TransitionCornerDirectionType
    {
        None,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown
    }
}
