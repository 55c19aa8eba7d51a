/*
 * Contract for calling the API through an HttpClient. Requests derive from BaseRequest, built by
 * GetBaseRequest, and go to a relative URL with auth on by default and an optional maximum
 * timeout. Results come back as a raw string or as type T, and SendNonBaseRequest takes any
 * request type.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Interfaces.Http;

public interface IHttpHelper
{
    T GetBaseRequest<T>() where T : BaseRequest, new();
    HttpClient GetClient();
    void ModifyClientUrl();
    Task<T> SendNonBaseRequest<T, TR>(TR request, string relativeUrl, bool requiresAuth = true);
    Task<string> SendRequest<TR>(TR request, string relativeUrl, bool requiresAuth = true, bool useMaxTimeOut = false) where TR : BaseRequest;
    Task<T> SendRequest<T, TR>(TR request, string relativeUrl, bool requiresAuth = true, bool useMaxTimeOut = false) where TR : BaseRequest;
    Task<T> SendRequestWithMaxTimeOut<T, TR>(TR request, string relativeUrl, bool requiresAuth = true) where TR : BaseRequest;
}
