/*
 * Asynchronous checks of contractor features and named release toggles; LoadFeatureData and
 * IsFeatureEnabled both take a contractor id, and toggle checks take a forceRefresh flag.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Features;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>Feature subscriptions of a contractor and release toggles.</summary>
public interface IFeatureHelper
{
    Task LoadFeatureData(int contractorId);
    Task<bool> IsFeatureEnabled(FeatureType featureType, int contractorId);
    Task<bool> IsReleaseToggleEnabled(GetReleaseToggleEnabledRequest request, bool forceRefresh);
}
