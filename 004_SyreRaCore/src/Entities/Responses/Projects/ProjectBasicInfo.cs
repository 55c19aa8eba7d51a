/*
 * Carries one project's summary for a list: name, id, status, contractor, first street line,
 * primary photo link and map coordinates as two doubles.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class ProjectBasicInfo
{
    public string Name { get; set; }

    public int ProjectId { get; set; }

    public ProjectStatus Status { get; set; }

    public int ContractorId { get; set; }

    public string ContractorName { get; set; }

    public string StreetAddress1 { get; set; }

    public string PrimaryPhotoUri { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }
}
