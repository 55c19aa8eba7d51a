namespace SyreRa.Components.EventArguments;

/// <summary>
/// Whether a list has started (true) or stopped (false) scrolling.
/// </summary>
public class ScrollEventArgs : EventArgs
{
    public ScrollEventArgs(bool isScrolling)
    {
        IsScrolling = isScrolling;
    }

    public bool IsScrolling { get; }
}
