/*
 * Forwards App Center startup and user-id assignment to the static AppCenter class.
 */
using SyreRa.Core.Entities.Interfaces.Proxies;

namespace SyreRa.Core.Proxies.AppCenter;

public class AppCenterProxy : IAppCenterProxy
{
    public void Start(string appSecret, params Type[] services)
    {
        // The name is fully qualified because, inside the SyreRa.Core.Proxies.AppCenter namespace,
        // a bare AppCenter would resolve to that namespace.
        Microsoft.AppCenter.AppCenter.Start(appSecret, services);
    }

    public void SetUserId(string userId)
    {
        Microsoft.AppCenter.AppCenter.SetUserId(userId);
    }
}
