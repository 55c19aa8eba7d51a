namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>The project whose financials are shown, kept between the financials pages.</summary>
public interface IProjectFinancialsHelper
{
    int CurrentProjectId { get; set; }
    int CurrentContractorId { get; set; }
    bool IsNewProjectSelected { get; set; }
    string UserCurrencySymbol { get; set; }
}
