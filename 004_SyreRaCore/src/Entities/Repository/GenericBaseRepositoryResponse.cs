using SyreRa.Core.Entities.Responses.Settings;

namespace SyreRa.Core.Entities.Repository;

public class GenericBaseRepositoryResponse<T>
{
    public int ContractorId { get; set; }

    public DateTime LastRefreshTime { get; set; }

    public Task<AccountingSettings> Result { get; set; }
}
