namespace Syncfusion.Presentation
{
    /// <summary>
    /// None is 0 and stands for a speed code that is missing or unknown.
    /// </summary>
    public enum TransitionSpeed
    {
        None,
        Slow,
        Medium,
        Fast
    }
}
