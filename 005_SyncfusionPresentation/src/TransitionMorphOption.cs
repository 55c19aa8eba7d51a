namespace Syncfusion.Presentation
{
    /// <summary>
    /// ByObject is 0, the value an unknown code reads as.
    /// </summary>
    public enum TransitionMorphOption
    {
        ByObject,
        ByWord,
        ByChar
    }
}
