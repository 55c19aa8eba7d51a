using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.Services;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>Whether the app is offline or the site is under maintenance, and the event raised when that changes.</summary>
public interface IAppStatusHelper
{
    event EventHandler<MessageEventArgs> AppStatusChanged;
    bool IsOffline { get; }
    bool IsSiteUnderMaintenance { get; }
    Task UpdateAppStatusAsync(IAuthService authService, bool raiseEvent = true);
}
