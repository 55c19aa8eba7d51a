using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Features;

namespace SyreRa.Core.Repositories;

/// <summary>
/// Keeps the features a contractor subscribes to, loaded once per contractor, and the release
/// toggles already asked for.
/// </summary>
public class FeatureHelper(IFeatureService featureService, IAnalyticsService analyticsService) : IFeatureHelper
{
    private readonly IFeatureService _featureService = featureService;
    private readonly IAnalyticsService _analyticsService = analyticsService;
    private readonly Dictionary<string, bool> _releaseToggles = [];
    private List<FeatureType> _enabledFeatures;
    private int _loadedContractorId = GlobalAppConstants.DefaultNoIdValue;

    /// <summary>
    /// The service answers with the list of the contractor's enabled features; a failure leaves
    /// the list empty, so every feature then reads as disabled.
    /// </summary>
    public async Task LoadFeatureData(int contractorId)
    {
        try
        {
            var json = await _featureService.GetFeatureStatus(contractorId);
            _enabledFeatures = json.IsBlank() ? [] : JsonConvert.DeserializeObject<List<FeatureType>>(json) ?? [];
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            _enabledFeatures = [];
        }

        _loadedContractorId = contractorId;
    }

    /// <summary>
    /// Loads the contractor's features first when another contractor's (or none) are held.
    /// </summary>
    public async Task<bool> IsFeatureEnabled(FeatureType featureType, int contractorId)
    {
        if (_enabledFeatures is null || _loadedContractorId != contractorId)
            await LoadFeatureData(contractorId);

        return _enabledFeatures.Contains(featureType);
    }

    /// <summary>
    /// forceRefresh asks the service even when the toggle was read before; a failed or blank
    /// answer gives the value held before, or false.
    /// </summary>
    public async Task<bool> IsReleaseToggleEnabled(GetReleaseToggleEnabledRequest request, bool forceRefresh)
    {
        var key = $"{request.ContractorId}_{request.ReleaseToggleName}";
        if (!forceRefresh && _releaseToggles.TryGetValue(key, out var held))
            return held;

        try
        {
            var json = await _featureService.GetReleaseToggleEnabled(request);
            if (!json.IsBlank())
                _releaseToggles[key] = JsonConvert.DeserializeObject<bool>(json);
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
        }

        return _releaseToggles.TryGetValue(key, out var value) && value;
    }
}
