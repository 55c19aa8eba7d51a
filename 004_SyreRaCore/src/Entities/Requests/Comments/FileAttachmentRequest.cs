namespace SyreRa.Core.Entities.Requests.Comments;

public class FileAttachmentRequest
{
}
