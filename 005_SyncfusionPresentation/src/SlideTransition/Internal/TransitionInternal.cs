namespace Syncfusion.Presentation.SlideTransition.Internal
{
    /// <summary>
    /// One transition description, held by InternalSlideTransition, Choice and FallBack.
    /// </summary>
    internal class TransitionInternal
    {
    }
}
