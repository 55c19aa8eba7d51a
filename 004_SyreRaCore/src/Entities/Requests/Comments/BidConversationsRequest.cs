namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// The bidders' conversations of one bid request.
/// </summary>
public class BidConversationsRequest : BaseRequest
{
    public int BidId { get; set; }
}
