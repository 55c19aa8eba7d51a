/*
 * Holds one item's original and revised hours as preformatted text; no property raises change
 * notifications.
 */
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects.Hours;

public class BudgetEstimatedHourDisplayModel : ObservableObject
{
    public int ItemId { get; set; }
    public string SpecSelectionName { get; set; }
    public string OriginalHoursText { get; set; }
    public string RevisedHoursText { get; set; }
}
