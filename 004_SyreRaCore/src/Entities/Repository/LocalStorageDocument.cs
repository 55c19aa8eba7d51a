/*
 * Wraps any saved object with the time it was last synced.
 */
namespace SyreRa.Core.Entities.Repository;

public class LocalStorageDocument<T>
{
    public DateTime LastSyncedDateTime { get; set; }

    public T ObjectToSave { get; set; }
}
