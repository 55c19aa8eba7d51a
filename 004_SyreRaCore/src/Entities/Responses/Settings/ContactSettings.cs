/*
 * Returns the lists that contact screens choose from, each as GenericListItem entries: lead
 * stages, ratings, sources and project types, active users and contact types.
 */
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Responses.Settings;

public class ContactSettings
{
    public List<GenericListItem> LeadStages { get; set; }

    public List<GenericListItem> LeadRatings { get; set; }

    public List<GenericListItem> LeadSources { get; set; }

    public List<GenericListItem> LeadProjectTypes { get; set; }

    public List<GenericListItem> ActiveUsers { get; set; }

    public List<GenericListItem> ContactTypes { get; set; }
}
