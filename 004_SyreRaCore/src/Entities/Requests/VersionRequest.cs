/*
 * Request carrying the app's current version as a string.
 */
namespace SyreRa.Core.Entities.Requests;

public class VersionRequest : BaseRequest
{
    public string CurrentVersion { get; set; }
}
