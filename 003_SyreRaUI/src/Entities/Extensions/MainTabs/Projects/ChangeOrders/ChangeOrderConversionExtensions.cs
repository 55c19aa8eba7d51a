/*
 * Maps change-order response objects onto the UI's display models through extension methods. Line
 * items become chevron rows keyed by their line-item id and temporary GUID. Approvals become
 * status rows whose second line joins translated status text with the action date, or become
 * selectable user entries. Estimate user columns and charges become selectable items as well, and
 * all status text comes from GetChangeOrderStatusStringFromEnum.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using System.Collections.Generic;
using System.Linq;
using SyreRa.Components.DisplayModels;

namespace SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;

public static class ChangeOrderConversionExtensions
{
    public static ChangeOrderLineItemDisplayModel GetChangeOrderLineItemDisplayModel(this ChangeOrderLineItem lineItem) => new()
    {
        ItemId = lineItem.ChangeOrderLineItemId,
        FirstLabelText = lineItem.Name,
        SecondLabelText = lineItem.Category,
        ThirdLabelText = lineItem.Choice,
        ShowChevron = true,
        LineItemAmount = lineItem.Difference,
        TemporaryGuid = lineItem.TemporaryGuid
    };

    /// <summary>
    /// The second line is the translated status, and only Declined, Approved or Voided append " - "
    /// plus ActionDate formatted with dateFormat, e.g. "Approved - " followed by that date;
    /// Submitted and Draft show the status alone.
    /// </summary>
    public static ChangeOrderItemDisplayModel GetApprovalDisplayModel(this ChangeOrderApproval approval, DateFormat dateFormat,
        List<AssignableUser>? assignableUsers = null) => new()
	{
		FirstLabelText = approval.UserDisplayName,
		SecondLabelText = approval.Status.GetChangeOrderStatusStringFromEnum() +
			(approval.Status is ChangeOrderStatusType.Declined or ChangeOrderStatusType.Approved or ChangeOrderStatusType.Voided ? $" - {approval.ActionDate.ToString(dateFormat, true)}" : string.Empty),
		ChangeOrderStatus = approval.Status,
		Reason = approval.Reason,
		ItemId = approval.UserOId
	};

    /// <summary>
    /// Prefers the user in assignableUsers whose UserOId matches the approval and converts that
    /// user; when none matches, including an empty list, it falls back to a model built from the
    /// approval's display name and id. A null list makes FirstOrDefault throw.
    /// </summary>
    public static SelectableUserDisplayModel GetSelectableUserDisplayModel(this ChangeOrderApproval approval, List<AssignableUser> assignableUsers)
    {
        var assignableUser = assignableUsers.FirstOrDefault(x => x.UserOId == approval.UserOId);

        return assignableUser is not null ? assignableUser.GetSelectableUserDisplayModel() : new SelectableUserDisplayModel
        {
            Description = approval.UserDisplayName,
            TypeId = approval.UserOId
        };
    }

    /// <summary>
    /// Maps each status to a translation key, with Submitted using "Awaiting_Approval"; any other
    /// value yields an empty string instead of throwing.
    /// </summary>
    public static string GetChangeOrderStatusStringFromEnum(this ChangeOrderStatusType statusType) => statusType switch
    {
        ChangeOrderStatusType.Approved => TranslateExtension.GetValue("Approved", false, false),
        ChangeOrderStatusType.Declined => TranslateExtension.GetValue("Declined", false, false),
        ChangeOrderStatusType.Submitted => TranslateExtension.GetValue("Awaiting_Approval", false, false),
        ChangeOrderStatusType.Draft => TranslateExtension.GetValue("Draft", false, false),
        ChangeOrderStatusType.Voided => TranslateExtension.GetValue("Voided", false, false),
        _ => string.Empty
    };

    /// <summary>
    /// Both ConvertToDisplayModel overloads put a name into Description and an id into TypeId, so
    /// columns and charges produce the same SelectableItemDisplayModel shape.
    /// </summary>
    public static SelectableItemDisplayModel ConvertToDisplayModel(this EstimateUserColumn userColumn) => new()
    {
        Description = userColumn.ChargeName,
        TypeId = userColumn.EstimateUserColumnId
    };
    
    public static SelectableItemDisplayModel ConvertToDisplayModel(this ChangeOrderCharge changeOrderCharge) => new()
    {
        Description = changeOrderCharge.HeaderText,
        TypeId = changeOrderCharge.ChargeTypeId
    };
}
