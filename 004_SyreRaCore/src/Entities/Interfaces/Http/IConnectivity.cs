using SyreRa.Core.Entities.Events;

namespace SyreRa.Core.Entities.Interfaces.Http;

/// <summary>Network state as the app reads it; raises "Online", "Offline", "LocalOnly" or "RestrictedInternet".</summary>
public interface IConnectivity
{
    bool IsConnected { get; }
    event EventHandler<MessageEventArgs> ConnectivityChanged;
}
