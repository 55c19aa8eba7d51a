namespace Syncfusion.Presentation
{
    /// <summary>
    /// The timing of an animation effect, implemented by Animation.Timing.
    /// </summary>
    public interface ITiming
    {
    }
}
