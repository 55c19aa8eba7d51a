namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0; the four sides follow.
    /// </summary>
    public enum TransitionSideDirectionType
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
}
