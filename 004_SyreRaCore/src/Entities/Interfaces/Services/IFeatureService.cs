/*
 * Feature status for a contractor and a release toggle state, both returned as raw strings.
 */
using SyreRa.Core.Entities.Requests.Features;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IFeatureService
{
    Task<string> GetFeatureStatus(int contractorId);
    Task<string> GetReleaseToggleEnabled(GetReleaseToggleEnabledRequest request);
}
