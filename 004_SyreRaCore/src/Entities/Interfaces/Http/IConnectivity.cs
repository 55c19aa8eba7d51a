using SyreRa.Core.Entities.Events;

namespace SyreRa.Core.Entities.Interfaces.Http;

public interface IConnectivity
{
    /// <summary>Network state as the app reads it; raises "Online", "Offline", "LocalOnly" or "RestrictedInternet".</summary>
    bool IsConnected { get; }
    event EventHandler<MessageEventArgs> ConnectivityChanged;
}
