namespace SyreRa.Core.Entities.Repository;

/// <summary>
/// A result cached in memory with the contractor it belongs to and when it was fetched, so a
/// repository can tell when to fetch again.
/// </summary>
public class GenericBaseRepositoryResponse<T>
{
    public DateTime LastRefreshTime { get; set; }

    public T Result { get; set; }

    public int ContractorId { get; set; }
}
