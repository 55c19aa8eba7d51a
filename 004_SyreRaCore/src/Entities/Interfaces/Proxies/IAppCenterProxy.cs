/*
 * Contract to start App Center with a secret and service types, and to set the user id.
 */
namespace SyreRa.Core.Entities.Interfaces.Proxies;

public interface IAppCenterProxy
{
    void Start(string appSecret, params Type[] services);
    void SetUserId(string userId);
}
