namespace Syncfusion.Presentation
{
    /// <summary>
    /// Four sides and four corners; there is no None.
    /// </summary>
    public enum TransitionEightDirectionType
    {
        Left,
        Right,
        Up,
        Down,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown
    }
}
