/*
 * One call that sends a VersionRequest and returns newer-version information as a string.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IVersionService
{
    Task<string> GetNewerVersions(VersionRequest request);
}
