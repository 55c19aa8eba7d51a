namespace SyreRa.Core.Entities.Responses.Comments;

/// <summary>
/// The bid request a bid conversation belongs to.
/// </summary>
public class BidIdResponse
{
    public int BidRequestId { get; set; }
}
