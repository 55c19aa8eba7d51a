namespace SyreRa.Core.Entities.Responses.Bids;

/// <summary>
/// One bidder's conversation on a bid; HasConversation is false for a bidder with no reply yet.
/// </summary>
public class BidBidderConversation
{
    public int BidderId { get; set; }

    public string BidderDisplayName { get; set; }

    public string ConversationDescription { get; set; }

    public DateTime ConversationDateTime { get; set; }

    public bool HasConversation { get; set; }
}
