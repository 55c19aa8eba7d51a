using SyreRa.Components.EventArguments;

namespace SyreRa.Components.ListViews;

/// <summary>
/// ListView that reports when scrolling starts and when it has stopped: Scrolled is raised with
/// IsScrolling true on the first movement and with false once no movement came for StopDelay.
/// </summary>
public class ScrollDetectingListView : ListView
{
    public static readonly TimeSpan StopDelay = TimeSpan.FromMilliseconds(300);

    private CancellationTokenSource _stopTimer;

    public ScrollDetectingListView() : this(ListViewCachingStrategy.RetainElement)
    {
    }

    public ScrollDetectingListView([Parameter("CachingStrategy")] ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
    {
        base.Scrolled += OnBaseScrolled;
    }

    public new event EventHandler<ScrollEventArgs> Scrolled;

    private async void OnBaseScrolled(object sender, ScrolledEventArgs e)
    {
        if (_stopTimer is null) Scrolled?.Invoke(this, new ScrollEventArgs(true));

        _stopTimer?.Cancel();
        var timer = _stopTimer = new CancellationTokenSource();

        try
        {
            await Task.Delay(StopDelay, timer.Token);
        }
        catch (TaskCanceledException)
        {
            return;
        }

        _stopTimer = null;
        Scrolled?.Invoke(this, new ScrollEventArgs(false));
    }
}
