/*
 * Caches the current contractor's accounting settings from the settings service. It refetches when
 * the contractor changes or when the cached copy is older than the given number of seconds. Before
 * caching, it relabels the default cost type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorSettings;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Repositories.ContractorSettings;

public class SettingsServiceRepository : BaseServiceRepository, ISettingsServiceRepository
{
    private readonly ISettingsService _settingsService;
    private readonly IUserDataHelper _userDataHelper;
    private GenericBaseRepositoryResponse<AccountingSettings> _contractorAccountingSettings;
    
    public SettingsServiceRepository(ISettingsService settingsService, IUserDataHelper userDataHelper)
    {
        _settingsService = settingsService;
        _userDataHelper = userDataHelper;
    }
    
    public async Task<AccountingSettings> GetContractorAccountingSettings(int secondsToRefresh)
    {
        // The null check comes first, so the ContractorId and LastRefreshTime reads are skipped on
        // the first call.
        if (_contractorAccountingSettings is null ||
            _contractorAccountingSettings.ContractorId != _userDataHelper.GetUserData().ContractorId ||
            NeedsToRefresh(_contractorAccountingSettings.LastRefreshTime, secondsToRefresh))
        {
            // Rebuilding replaces the field, so the return below reads the new snapshot.
            await BuildAccountingSettingsRepository();
        }

        return _contractorAccountingSettings.Result;
    }

    private async Task BuildAccountingSettingsRepository()
    {
        // Retrieve all of the information and store in the repository.
        var response = await _settingsService.GetAccountingSettings();

        // Only the first cost type flagged as default is relabelled. If none is flagged, the list
        // is cached as received.
        var defaultCostType = response.CostTypesList.FirstOrDefault(x => x.IsDefault == true);
        
        if (defaultCostType is not null)
        {
            // This changes the object inside the fetched response, so every caller served from
            // this cache sees "None" as that item's text.
            defaultCostType.ItemText = "None";
        }

        // ContractorId is captured at build time and compared against the user data on later
        // calls.
        _contractorAccountingSettings = new GenericBaseRepositoryResponse<AccountingSettings>
        {
            Result = response,
            ContractorId = _userDataHelper.GetUserData().ContractorId,
            LastRefreshTime = DateTime.UtcNow
        };
    }
    
}
