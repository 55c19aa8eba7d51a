namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>The running app version and whether the server has a breaking newer one.</summary>
public interface IVersionHelper
{
    string AppVersion { get; }
    Task<bool> IsLatestVersionBreaking();
}
