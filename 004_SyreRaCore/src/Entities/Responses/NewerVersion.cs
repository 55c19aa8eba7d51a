namespace SyreRa.Core.Entities.Responses;

/// <summary>
/// One app version newer than the running one, as Version/GetNewerVersions lists them.
/// </summary>
public class NewerVersion
{
    public string Version { get; set; }
    public bool IsBreaking { get; set; }
}
