namespace Syncfusion.Presentation
{
    /// <summary>
    /// In is 0, the value an unknown code reads as.
    /// </summary>
    public enum TransitionInOutDirectionType
    {
        In,
        Out
    }
}
