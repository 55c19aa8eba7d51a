/*
 * Keeps the settings of the currently open project as mutable shared state. These are its id,
 * name, currency symbol, date format, status, financial structure, and the visibility and naming
 * of change orders and selections. ResetHelper returns most of them to defaults.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Repositories;

namespace SyreRa.Core.Repositories;

public class CurrentProjectHelper : ICurrentProjectHelper
{
    public bool IsProjectChangeOrdersVisible { get; set; }
    public bool IsProjectSelectionsVisible { get; set; }
    public string ProjectCurrencySymbol { get; set; }
    public DateFormat ProjectDateFormat { get; set; }
    public int ProjectId { get; set; }
    public string ProjectName { get; set; }
    public string ProjectChangeOrdersPluralName { get; set; } = string.Empty;
    public string ProjectChangeOrderSingularName { get; set; } = string.Empty;
    public ProjectStatus ProjectStatus { get; set; }
    public ProjectFinancialStructure FinancialStructure { get; set; }
    
    /// <summary>
    /// FinancialStructure is not reset. The status goes back to Active rather than to an empty
    /// value.
    /// </summary>
    public void ResetHelper()
    {
        ProjectName = 
            ProjectCurrencySymbol = 
                ProjectChangeOrderSingularName = 
                    ProjectChangeOrdersPluralName = string.Empty;
        
        // The app's no-id constant marks that no project is selected.
        ProjectId = GlobalAppConstants.DefaultNoIdValue;
        IsProjectChangeOrdersVisible = IsProjectSelectionsVisible = false;
        ProjectDateFormat = DateFormat.Default;
        ProjectStatus = ProjectStatus.Active;
    }
}
