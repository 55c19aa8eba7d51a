namespace Syncfusion.Presentation.SlideImplementation
{
    /// <summary>
    /// The slide an animation time line (InternaTimeLine) belongs to.
    /// </summary>
    internal class BaseSlide
    {
    }
}
