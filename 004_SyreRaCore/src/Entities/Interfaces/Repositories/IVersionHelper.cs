namespace SyreRa.Core.Entities.Interfaces.Repositories;

public interface IVersionHelper
{
    /// <summary>The running app version and whether the server has a breaking newer one.</summary>
    string AppVersion { get; }
    Task<bool> IsLatestVersionBreaking();
}
