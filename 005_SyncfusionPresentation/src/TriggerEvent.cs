namespace Syncfusion.Presentation
{
    /// <summary>
    /// The events that start a time condition (ST_TLTriggerEvent); None is 0, for a condition without one.
    /// </summary>
    internal enum TriggerEvent
    {
        None,
        OnBegin,
        OnEnd,
        Begin,
        End,
        OnClick,
        OnDoubleClick,
        OnMouseOver,
        OnMouseOut,
        OnNext,
        OnPrevious,
        OnStopAudio
    }
}
