/*
 * Adds remaining hours to the shared one-row list item; it raises no notification.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.Hours;

public class BudgetHourListItemDisplayModel : DefaultOneRowDisplayModel
{
    public decimal RemainingHours { get; set; }
}
