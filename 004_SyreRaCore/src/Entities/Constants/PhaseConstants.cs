/*
 * Lists three project statuses, Prospect, Active and Warranty in that order, as one shared list.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Constants;

public static class PhaseConstants
{
    public static readonly List<ProjectStatus> PhasesList = new()
        {
            ProjectStatus.Prospect,
            ProjectStatus.Active,
            ProjectStatus.Warranty
        };
}
