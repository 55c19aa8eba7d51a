using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Repositories;

namespace SyreRa.Core.Repositories;

/// <summary>
/// Shared state for the project whose financials are shown; -1 stands for no project.
/// </summary>
public class ProjectFinancialsHelper : IProjectFinancialsHelper
{
    public int CurrentProjectId { get; set; } = GlobalAppConstants.DefaultNoIdValue;
    public int CurrentContractorId { get; set; } = GlobalAppConstants.DefaultNoIdValue;
    public bool IsNewProjectSelected { get; set; }
    public string UserCurrencySymbol { get; set; } = string.Empty;
}
