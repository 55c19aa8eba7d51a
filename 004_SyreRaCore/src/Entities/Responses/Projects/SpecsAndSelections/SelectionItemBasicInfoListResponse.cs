/*
 * Wraps the list of selection summaries with switches saying which prices and line item columns to
 * show, the label for the client price, and whether files may be uploaded.
 */
namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class SelectionItemBasicInfoListResponse
{
    public bool ShowLineItems { get; set; }

    public bool ShowRevisedBudget { get; set; }

    public bool ShowClientPrice { get; set; }

    public bool ShowDifferenceFromBudget { get; set; }

    public bool ShowOriginalBudget { get; set; }

    public bool ShowOptionPrice { get; set; }

    public string ClientPriceLabelText { get; set; }

    public bool ShowOriginalBudgetLineItemPrice { get; set; }

    public bool AllowFileUploadOnSelections { get; set; }

    public bool ShowOptionLineItemPrice { get; set; }

    public List<SelectionItemBasicInfoDTO> SelectionItemBasicInfoDTOList { get; set; }
}
