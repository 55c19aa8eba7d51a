namespace SyreRa.Components.Tabs;

/// <summary>
/// The tab position before and after a change that is about to happen.
/// </summary>
public class PositionChangingEventArgs : EventArgs
{
    public PositionChangingEventArgs(int previousPosition, int currentPosition)
    {
        PreviousPosition = previousPosition;
        CurrentPosition = currentPosition;
    }

    public int PreviousPosition { get; }

    public int CurrentPosition { get; }
}
