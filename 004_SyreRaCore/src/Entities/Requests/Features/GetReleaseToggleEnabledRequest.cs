/*
 * Request naming one release toggle; the argument of IsReleaseToggleEnabled and
 * GetReleaseToggleEnabled.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Features;

public class GetReleaseToggleEnabledRequest : BaseRequest
{
    public string ReleaseToggleName { get; set; }
}
