/*
 * Kinds of load request, with fixed values 0 to 2: initial, refresh and retry.
 */
namespace SyreRa.UI.Entities.Enums
{
    public enum LoadDataRequest
    {
        InitialLoad = 0,
        RefreshData = 1,
        RetryLoadData = 2,
    }
}
