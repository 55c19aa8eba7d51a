/*
 * Holds the full state of one purchase order as shown on a detail screen: text sections, flags for
 * what the user may do, amounts as decimals, line items, attachments, bills, payments,
 * notification recipients and who accepted or declined it.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

public class PurchaseOrderDetails
{
    public bool SendEmailToContractorPartner { get; set; }

    public bool RequireSignatureToAccept { get; set; }

    public bool IsVariance { get; set; }

    public string Title { get; set; }

    public string ScopeOfWork { get; set; }

    public string Inclusions { get; set; }

    public string Exclusions { get; set; }

    public string TermsConditions { get; set; }

    public string Notes { get; set; }

    public long Number { get; set; }

    public string Prefix { get; set; }

    public bool CanBeDeleted { get; set; }

    public bool CanEditIssuedTo { get; set; }

    public int PurchaseOrderId { get; set; }

    /// <summary>
    /// ProjectOId and AssociatedPurchaseOrderId are plain ints, so an absent link reads as 0 rather
    /// than null.
    /// </summary>
    public int ProjectOId { get; set; }

    public int ContractorPartnerId { get; set; }

    public int AssociatedPurchaseOrderId { get; set; }

    public string AssociatedPurchaseOrderName { get; set; }

    public decimal Total { get; set; }

    public Comment LatestComment { get; set; }

    public int CommentCount { get; set; }

    public bool IsAccepted { get; set; }

    public decimal BilledAmount { get; set; }

    public decimal UnBilledAmount { get; set; }

    public bool ShouldShowPaymentsOrCreditsSection { get; set; }

    public bool IsCredit { get; set; }

    public decimal PaidAmountOrCreditUsed { get; set; }

    public decimal UnPaidAmountOrRemainingBalance { get; set; }

    public string AcceptSignatureFileUri { get; set; }

    public string IssuedTo { get; set; }

    public DateTime UpdatedDate { get; set; }

    /// <summary>
    /// Starts as an empty list, as do the attachment and recipient lists, so a new instance can be
    /// enumerated at once; the bill and payment lists below have no initializer and start null.
    /// </summary>
    public List<PurchaseOrderLineItem> PurchaseOrderLineItemsList { get; set; } = [];

    public List<FileAttachment> FileAttachmentList { get; set; } = [];

    public PurchaseOrderStatusType PurchaseOrderStatusType { get; set; }

    public List<PurchaseOrderBill> PurchaseOrderBillList { get; set; }

    public List<PurchaseOrderPayment> PurchaseOrderPaymentList { get; set; }

    public List<AssignableUser> NotificationRecipients { get; set; } = [];

    /// <summary>
    /// Nullable, like ApprovedDate, so a missing date is told apart from DateTime's default value;
    /// UpdatedDate has no such null state.
    /// </summary>
    public DateTime? DeclinedDate { get; set; }

    public UserType AcceptedByUserType { get; set; }

    public string AcceptedByFirstName { get; set; }

    public string AcceptedByLastName { get; set; }

    public DateTime? ApprovedDate { get; set; }

    public string DisplayName { get; set; }
}
