namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0 and stands for a direction code that is missing or unknown.
    /// </summary>
    public enum Direction
    {
        None,
        Horizontal,
        Vertical
    }
}
