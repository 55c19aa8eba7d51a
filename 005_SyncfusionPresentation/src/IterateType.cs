namespace Syncfusion.Presentation
{
    /// <summary>
    /// What an animation steps through (ST_IterateType); Element is 0.
    /// </summary>
    internal enum IterateType
    {
        Element,
        Word,
        Letter
    }
}
