/*
 * Relays back-button presses: subscribers to BackButtonPressedEvent receive a cancellation token,
 * with a CanNotify flag and a NavigateBack action held alongside.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface IBackButtonNotificationController
    {
        event Func<CancellationToken, Task> BackButtonPressedEvent;
        bool CanNotify { get; set; }
        Action NavigateBack { get; set; }
        Task NotifyBackButtonPressed(CancellationToken ct);
    }
}
