/*
 * Returns uploaded file attachments together with an OperationResult held as a field, not
 * inherited.
 */
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Responses.Projects.Shared;

public class MediaAttachmentListResponse
{
    public List<FileAttachment> FileUploadResultList { get; set; }

    public OperationResult OperationResult { get; set; }
}
