/*
 * Request for one page of a project's photos, filtered by label OID, with PageNumber and PageSize
 * choosing which page comes back.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Projects.Photos;

public class PhotoListRequest : ProjectBaseRequest
{
    public int LabelOid { get; set; }

    public int PageNumber { get; set; }

    public int PageSize { get; set; }
}
