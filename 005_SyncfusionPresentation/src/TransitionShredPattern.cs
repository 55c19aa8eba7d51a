namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0 and stands for a pattern code that is missing or unknown.
    /// </summary>
    public enum TransitionShredPattern
    {
        None,
        Strip,
        Rectangle
    }
}
