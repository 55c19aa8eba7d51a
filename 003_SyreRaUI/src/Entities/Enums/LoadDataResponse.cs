/*
 * Load outcomes with fixed values: success, failure, busy and refreshing, numbered 0 to 3.
 */
namespace SyreRa.UI.Entities.Enums
{
    public enum LoadDataResponse
    {
        Success = 0,
        Fail = 1,
        IsBusy = 2,
        IsRefreshing = 3
    }
}
