using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Requests.Comments;

// A file sent with a new comment: the comment request carries it as a FileAttachment.
public class FileAttachmentRequest : FileAttachment
{
    public FileAttachmentRequest()
    {
    }

    public FileAttachmentRequest(string fileName, byte[] attachment)
    {
        FileAttachmentName = fileName;
        DataArray = attachment;
    }
}
