using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Features;

namespace SyreRa.Core.Services;

/// <summary>
/// Provides Feature Toggle specific operations 
/// </summary>
public class FeatureService(IHttpHelper httpHelper) : ServiceBase, IFeatureService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "FeatureFlag";

    /// <summary>
    /// Gets the release toggle enabled for the given contractorId
    /// </summary>
    /// <param name="contractorId"></param>
    /// <returns></returns>
    public async Task<string> GetFeatureStatus(int contractorId)
    {
        var request = _httpHelper.GetBaseRequest<BaseRequest>();
        request.ContractorId = contractorId;

        // This overload takes no response type argument, and this method returns its result as a
        // string.
        return await _httpHelper.SendRequest<BaseRequest>(request, $"{ControllerName}/{nameof(GetFeatureStatus)}");
    }

    /// <summary>
    /// Gets the release toggle enabled for the given Feature Name, Contractor Id, & Timezone
    /// </summary>
    /// <param name="request">
    /// Per server interface the following required fields must be    provided for the request:
    /// </br><c>ContractorId</c>
    /// </br><c>Flag</c>
    /// </br><c>Timezone</c>
    /// </param>
    /// <returns></returns>
    public async Task<string> GetReleaseToggleEnabled(GetReleaseToggleEnabledRequest request)
    {
        // The caller's request is sent as is, without GetBaseRequest, so the caller must fill
        // ContractorId, Flag and Timezone. The trailing false is passed through unchanged.
        return await _httpHelper.SendRequest<GetReleaseToggleEnabledRequest>(request, $"a/{ControllerName}/{nameof(GetReleaseToggleEnabled)}", false);
    }
}
