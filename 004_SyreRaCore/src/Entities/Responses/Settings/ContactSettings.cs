using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Responses.Settings;

public class ContactSettings
{
    public string LeadStages { get; set; }

    public string LeadRatings { get; set; }

    public string LeadSources { get; set; }

    public string LeadProjectTypes { get; set; }

    public string ActiveUsers { get; set; }

    public string ContactTypes { get; set; }
}
