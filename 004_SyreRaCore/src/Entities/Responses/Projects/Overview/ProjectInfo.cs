/*
 * A project's location and people: street address, city, state, zip, coordinates, the client users
 * and the ClearUpdatesUserInfo user.
 */
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Responses.Projects.Overview;

public class ProjectInfo
{
    public string StreetAddress1 { get; set; }

    public List<ProjectUserInfo> Clients { get; set; }

    public ProjectUserInfo ClearUpdatesUserInfo { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public string StreetAddress2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Zip { get; set; }
}
