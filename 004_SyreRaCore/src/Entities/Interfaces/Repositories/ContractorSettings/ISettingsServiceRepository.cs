/*
 * Contract that fetches the contractor's accounting settings, given a secondsToRefresh value.
 */
using SyreRa.Core.Entities.Responses.Settings;

namespace SyreRa.Core.Entities.Interfaces.Repositories.ContractorSettings;

public interface ISettingsServiceRepository
{
    Task<AccountingSettings> GetContractorAccountingSettings(int secondsToRefresh);
}
