/*
 * One page of photos, together with the page number it answers.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class PhotoListResponse
{
    public int PageNumber { get; set; }

    public List<MobilePhoto> Photos { get; set; }
}
