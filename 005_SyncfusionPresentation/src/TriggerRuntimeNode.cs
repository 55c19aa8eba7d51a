namespace Syncfusion.Presentation
{
    /// <summary>
    /// Which run-time node a trigger refers to (ST_TLTriggerRuntimeNode); First is 0.
    /// </summary>
    internal enum TriggerRuntimeNode
    {
        First,
        Last,
        All
    }
}
