namespace SyreRa.Core.Entities.Requests.Projects.Photos;

public class PhotoLabelsRequest
{
    public int ProjectOid { get; set; }
}
