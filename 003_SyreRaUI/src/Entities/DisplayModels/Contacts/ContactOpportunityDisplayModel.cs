using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.UI.Entities.DisplayModels.Contacts;

/// <summary>
/// A contact's sales opportunity as its screen edits it: the picked lead source, stage, rating,
/// project type and owner, the linked project, its dates, probability, revenue and notes.
/// </summary>
public class ContactOpportunityDisplayModel : ObservableObject
{
    public int OpportunityId { get; set; }

    public string Title { get; set; }

    public SelectableItemDisplayModel LeadSource { get; set; }

    public SelectableItemDisplayModel LeadStage { get; set; }

    public SelectableItemDisplayModel LeadRating { get; set; }

    public SelectableItemDisplayModel ProjectType { get; set; }

    public SelectableItemDisplayModel Owner { get; set; }

    public ProjectBasicInfo OpportunityProject { get; set; }

    public DateTime? OpenedDate { get; set; }

    public DateTime? EstimatedSaleDate { get; set; }

    public DateTime? ContractDate { get; set; }

    public DateTime? ClosedDate { get; set; }

    public int? SaleProbablity { get; set; }

    public decimal? EstimatedRevenue { get; set; }

    public string Notes { get; set; }
}
