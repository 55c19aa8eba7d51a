/*
 * Settable values for the selected project that other code reads: id, name, status, financial
 * structure, date and currency format, change-order wording and section visibility, plus
 * ResetHelper.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

public interface ICurrentProjectHelper
{
    bool IsProjectChangeOrdersVisible { get; set; }
    bool IsProjectSelectionsVisible { get; set; }
    string ProjectCurrencySymbol { get; set; }
    DateFormat ProjectDateFormat { get; set; }
    int ProjectId { get; set; }
    string ProjectName { get; set; }
    string ProjectChangeOrdersPluralName { get; set; }
    string ProjectChangeOrderSingularName { get; set; }
    ProjectStatus ProjectStatus { get; set; }
    ProjectFinancialStructure FinancialStructure { get; set; }
    void ResetHelper();
}
