namespace SyreRa.Core.Entities.Responses.Comments;

/// <summary>
/// One bidder's conversation of a bid request.
/// </summary>
public class BidBidderConversation
{
    public int BidderId { get; set; }
    public string BidderDisplayName { get; set; }
    public string ConversationDescription { get; set; }
    public DateTime? ConversationDateTime { get; set; }
    public bool HasConversation { get; set; }
}
