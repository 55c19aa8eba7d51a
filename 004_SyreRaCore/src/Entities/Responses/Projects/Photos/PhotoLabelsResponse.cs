namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class PhotoLabelsResponse
{
    public string Labels { get; set; }
}
