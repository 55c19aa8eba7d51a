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

    public ScrollDetectingListView()
    {
        base.Scrolled += OnBaseScrolled;
    }

    /// <summary>
    /// XAML sets this as an attribute. MAUI's ListView takes it only through a constructor marked
    /// with an attribute internal to MAUI, so the value is handed to the base property here.
    /// </summary>
    public new ListViewCachingStrategy CachingStrategy
    {
        get => base.CachingStrategy;
        set => typeof(ListView).GetProperty(nameof(ListView.CachingStrategy))!.SetValue(this, value);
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
