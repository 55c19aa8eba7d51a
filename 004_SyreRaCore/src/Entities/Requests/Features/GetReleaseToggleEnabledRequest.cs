namespace SyreRa.Core.Entities.Requests.Features;

public class GetReleaseToggleEnabledRequest
{
    public int ContractorId { get; set; }

    public string ReleaseToggleName { get; set; }
}
