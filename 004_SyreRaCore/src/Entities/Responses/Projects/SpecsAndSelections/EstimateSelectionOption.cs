namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class EstimateSelectionOption
{
    public bool IsDeclinedOption { get; set; }

    public string CostLines { get; set; }

    public string EstimateUserColumnList { get; set; }

    public bool PriceTBD { get; set; }

    public decimal RevisedBudgetPrice { get; set; }

    public decimal ClientPrice { get; set; }

    public string DifferenceFromBudget { get; set; }

    public decimal Price { get; set; }

    public string? Description { get; set; }

    public bool IsSelected { get; set; }

    public int EstimateId { get; set; }

    public int OptionNumber { get; set; }

    public int OptionId { get; set; }

    public string FileAttachmentList { get; set; }
}
