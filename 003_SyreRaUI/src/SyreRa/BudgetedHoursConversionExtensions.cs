/*
 * Maps budget-hour response objects into UI display models, turning hour values into fixed
 * two-decimal text.
 */
using System.Globalization;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.UI.Entities.DisplayModels.Projects.Hours;

namespace SyreRa;

public static class BudgetedHoursConversionExtensions
{
    public static BudgetHourListItemDisplayModel GetBudgetHourListItemDisplayModel(this BudgetHourDetails from)
    {
        // ChevronText uses N2 under the invariant culture, so 1234.5 shows as "1,234.50" whatever
        // the device locale; RemainingHours also keeps the raw number.
        var to = new BudgetHourListItemDisplayModel
        {
            PrimaryText = from.AccountingCodeDisplayName,
            ChevronText = from.RemainingHours.ToString("N2", CultureInfo.InvariantCulture),
            ItemId = from.CostCodeId,
            RemainingHours = from.RemainingHours
        };

        return to;
    }

    public static BudgetEstimatedHourDisplayModel GetBudgetEstimatedHourDisplayModel(this BudgetHourSelection from)
    {
        // Original and revised hours use the same invariant N2 format as the list item.
        var to = new BudgetEstimatedHourDisplayModel
        {
            SpecSelectionName = from.SelectionDisplayName,
            OriginalHoursText = from.OriginalHours.ToString("N2", CultureInfo.InvariantCulture),
            RevisedHoursText = from.RevisedHours.ToString("N2", CultureInfo.InvariantCulture),
            ItemId = from.SelectionId
        };

        return to;
    }
}
