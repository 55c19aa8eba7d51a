/*
 * A full change order, holding its notes sections, dates, tax and extra charge figures, subtotal,
 * status, accounting config, line items, approvals and notification recipients.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrderDetails
{
    public string IntroNotes { get; set; }

    public string TermsNotes { get; set; }

    public string Name { get; set; }

    public string EffectOnCompletionDateNotes { get; set; }

    public string ClosingNotes { get; set; }

    public string InternalMemoNotes { get; set; }

    public string ContractorOtherInfo { get; set; }

    public string PayPalEmail { get; set; }

    /// <summary>
    /// These three dates are not nullable, so one that is never set holds DateTime.MinValue rather
    /// than null.
    /// </summary>
    public DateTime ContractDate { get; set; }

    public DateTime PriorSubstantialCompletionDate { get; set; }

    public DateTime NewSubstantialCompletionDate { get; set; }

    public bool ClearChoicesWhenDeclined { get; set; }

    /// <summary>
    /// The extra charge and the tax each carry an amount, a revised budget amount, a type
    /// association ID, and a cost code name and ID.
    /// </summary>
    public string ExtraChargeDescription { get; set; }

    public string TaxName { get; set; }

    public decimal ExtraChargeAmount { get; set; }

    public decimal ExtraChargeRevisedBudgetAmount { get; set; }

    public decimal TaxRevisedBudgetAmount { get; set; }

    public decimal TaxRate { get; set; }

    public decimal TaxAmount { get; set; }

    public int ExtraChargeTypeAssociationId { get; set; }

    public int TaxTypeAssociationId { get; set; }

    public string ExtraChargeCostCodeName { get; set; }

    public string TaxCostCodeName { get; set; }

    public int ExtraChargeCostCodeId { get; set; }

    public int TaxCostCodeId { get; set; }

    /// <summary>
    /// Nothing here computes SubTotal, TaxAmount or the revised amounts from the line items or from
    /// TaxRate; each value is stored as it is given.
    /// </summary>
    public decimal SubTotal { get; set; }

    public int ChangeOrderOId { get; set; }

    public ChangeOrderAccountingConfig AccountingConfig { get; set; }

    public ChangeOrderStatusType Status { get; set; }

    public List<ChangeOrderLineItem> ChangeOrderLineItemList { get; set; }

    public List<ChangeOrderApproval> ApprovalList { get; set; }

    public List<AssignableUser> NotificationRecipients { get; set; }
}
