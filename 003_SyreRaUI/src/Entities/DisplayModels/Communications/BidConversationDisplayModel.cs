using System;

namespace SyreRa.UI.Entities.DisplayModels.Communications;

/// <summary>
/// One bidder's row on a bid's conversations, grouped under its header (recent conversations or
/// no response).
/// </summary>
public class BidConversationDisplayModel
{
	public int BidderId { get; set; }
	public string BidderDisplayName { get; set; }
	public string ConversationDescription { get; set; }
	public DateTime ConversationDateTime { get; set; }
	public bool HasConversation { get; set; }
	public string GroupHeader { get; set; }
}
