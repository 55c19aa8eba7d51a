namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0 and stands for any code other than left or right.
    /// </summary>
    public enum TransitionLeftRightDirectionType
    {
        None,
        Left,
        Right
    }
}
