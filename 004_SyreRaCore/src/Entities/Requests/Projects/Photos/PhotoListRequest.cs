namespace SyreRa.Core.Entities.Requests.Projects.Photos;

public class PhotoListRequest
{
    public int ProjectId { get; set; }

    public int LabelOid { get; set; }

    public int PageNumber { get; set; }

    public int PageSize { get; set; }
}
