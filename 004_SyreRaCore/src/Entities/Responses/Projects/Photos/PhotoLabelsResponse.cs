/*
 * Response that lists the available media labels.
 */
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class PhotoLabelsResponse
{
    public List<MediaLabels> Labels { get; set; }
}
