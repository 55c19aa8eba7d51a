namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class PhotoListResponse
{
    public int PageNumber { get; set; }

    public string Photos { get; set; }
}
