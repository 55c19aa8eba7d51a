/*
 * Request that sends several media attachments in one call, each one a MediaAttachmentRequest; the
 * list stays null unless it is set.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Projects.Shared;

namespace SyreRa.Core.Entities.Requests.Projects.Photos;

public class MediaAttachmentListRequest : BaseRequest
{
    public List<MediaAttachmentRequest> MediaAttachmentList { get; set; }
}
