/*
 * Response for one change order, holding its details, whether the user may view financials, its
 * attachments, the other approved change orders, a link flag and a link string.
 */
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrderDetailsResponse
{
    public ChangeOrderDetails ChangeOrderDetails { get; set; }

    public bool CanUserViewFinancials { get; set; }

    public List<FileAttachment> FileAttachmentList { get; set; }

    public bool IsChangeOrderLinkedToPayPal { get; set; }

    public List<ChangeOrder> OtherApprovedChangeOrders { get; set; }

    public string PayPalLink { get; set; }
}
