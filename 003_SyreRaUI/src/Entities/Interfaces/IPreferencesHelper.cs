/*
 * Settable preferences: login email, a list of project status filters, an integer project group
 * filter, and the registered mobile device information.
 */
using System.Collections.Generic;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.UI.Entities.Interfaces
{
    public interface IPreferencesHelper
    {
        string LoginEmail { get; set; }

        List<ProjectStatus> ProjectStatusFilters { get; set; }

        int ProjectGroupFilter { get; set; }

        MobileDeviceInformation RegisteredMobileDevice { get; set; }
    }
}
