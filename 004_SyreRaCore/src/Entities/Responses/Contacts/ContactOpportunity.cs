/*
 * A sales opportunity for a contact, with lead source, stage and rating IDs, an owner, estimated
 * revenue, sale probability, key dates and the linked project.
 */
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Responses.Contacts;

public class ContactOpportunity
{
    public int LeadSourceId { get; set; }

    public int LeadStageId { get; set; }

    public int LeadRatingId { get; set; }

    public int ProjectTypeId { get; set; }

    public int OwnedByUserId { get; set; }

    public string Notes { get; set; }

    public int SaleProbability { get; set; }

    public decimal EstimatedRevenue { get; set; }

    public int OpportunityId { get; set; }

    public string Title { get; set; }

    /// <summary>
    /// The four dates are nullable, so each one can be null instead of holding DateTime.MinValue.
    /// </summary>
    public DateTime? OpenedDate { get; set; }

    public DateTime? EstimatedSaleDate { get; set; }

    public DateTime? ContractDate { get; set; }

    public DateTime? ClosedDate { get; set; }

    public ProjectBasicInfo AssociatedProject { get; set; }
}
