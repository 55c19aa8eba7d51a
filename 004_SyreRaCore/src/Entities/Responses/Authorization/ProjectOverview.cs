/*
 * Project overview made up of the menu items with their counts, plus the currency symbol, date
 * format and financial structure used to show the project's figures.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Responses.Authorization;

public class ProjectOverview
{
    public List<MenuItemModel> MenuItems { get; set; }

    public string ProjectCurrencySymbol { get; set; }

    public DateFormat ProjectDateFormat { get; set; }

    public ProjectFinancialStructure FinancialStructure { get; set; }
}
