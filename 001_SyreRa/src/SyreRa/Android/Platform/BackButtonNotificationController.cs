using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.Android.Platform
{
    /// <summary>
    /// MainActivity.OnBackPressed (and the phone stand-in's back key) hands the back key here while
    /// CanNotify is set; each subscriber is awaited in turn. No Android types: built for every
    /// target.
    /// </summary>
    public class BackButtonNotificationController : IBackButtonNotificationController
    {
        public event Func<CancellationToken, Task> BackButtonPressedEvent;

        public bool CanNotify { get; set; }

        public Action NavigateBack { get; set; }

        public async Task NotifyBackButtonPressed(CancellationToken ct)
        {
            if (BackButtonPressedEvent == null) return;
            foreach (Func<CancellationToken, Task> handler in BackButtonPressedEvent.GetInvocationList())
            {
                await handler(ct);
            }
        }
    }
}
