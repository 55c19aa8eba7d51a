/*
 * Describes one option of a selection within an estimate: price, description, whether chosen or
 * declined, its cost lines, user columns and attachments, with revised budget, client price and
 * difference from budget as decimals.
 */
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class EstimateSelectionOption
{
    public bool IsDeclinedOption { get; set; }

    public bool PriceTBD { get; set; }

    public decimal Price { get; set; }

    public string Description { get; set; }

    public bool IsSelected { get; set; }

    public int OptionNumber { get; set; }

    public List<SpecAndSelectionCostLine> CostLines { get; set; } = new();

    public List<EstimateUserColumn> EstimateUserColumnList { get; set; } = new();

    public decimal RevisedBudgetPrice { get; set; }

    public decimal ClientPrice { get; set; }

    public decimal DifferenceFromBudget { get; set; }

    public int OptionId { get; set; }

    /// <summary>
    /// Declared nullable but starts as an empty list, as the other lists here do.
    /// </summary>
    public List<FileAttachment>? FileAttachmentList { get; set; } = new();

    public int EstimateId { get; set; }
}
