/*
 * Describes one selection item of an estimate with its options as EstimateSelectionOption items,
 * budget lines, user columns, attachments, notes, specification, and flags for mandatory, declined
 * and whether the user may change the choice.
 */
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class EstimateSpecAndSelectionItem
{
    public decimal OriginalBudgetPrice { get; set; }

    /// <summary>
    /// Allowance is an int while OriginalBudgetPrice is a decimal, so it holds whole numbers only.
    /// </summary>
    public int Allowance { get; set; }

    public bool IsUserAllowedToUpdateSelectionChoice { get; set; }

    public bool IsDeclined { get; set; }

    public List<EstimateSelectionOption> SelectionOptionList { get; set; } = new();

    public List<FileAttachment>? FileAttachmentList { get; set; } = new();

    public string Name { get; set; }

    public int CategoryId { get; set; }

    public string ClientNotes { get; set; }

    public string TradePartnerNotes { get; set; }

    public string Specification { get; set; }

    public bool IsMandatory { get; set; }

    public int SelectionId { get; set; }

    public SelectionItemType SelectionItemType { get; set; }

    public int EstimateId { get; set; }

    public List<SpecAndSelectionCostLine> BudgetLineList { get; set; } = new();

    public List<EstimateUserColumn> EstimateUserColumnList { get; set; } = new();
}
