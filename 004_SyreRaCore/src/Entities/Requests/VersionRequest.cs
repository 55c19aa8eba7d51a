namespace SyreRa.Core.Entities.Requests;

public class VersionRequest
{
    public string CurrentVersion { get; set; }
}
