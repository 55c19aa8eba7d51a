using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Shared;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Shared by the change order details, no-view-financial details and add/edit pages: fills the
/// details display model from a loaded change order and opens a tapped line item.
/// </summary>
public abstract class ChangeOrderBasePageViewModel : MediaAttachmentsHandlerViewModel, IChangeOrderBasePageViewModel
{
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private ChangeOrderDetailsDisplayModel _displayModel;
    private List<ChangeOrderLineItem> _lineItems = new();

    protected ChangeOrderBasePageViewModel(IShareFileService shareFileService, IFileDownloadService fileDownloadService,
        ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(fileDownloadService, shareFileService, analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;
        DisplayModel = new ChangeOrderDetailsDisplayModel
        {
            ChangeOrderLineItemList = new ObservableRangeCollection<ChangeOrderLineItemDisplayModel>()
        };
        NavigateToChangeOrderLineItemDetailsPage = BaseCommand.FromTask<ChangeOrderLineItemDisplayModel>(NavigateToChangeOrderLineItemDetailsPageAsync);
    }

    public ChangeOrderDetailsDisplayModel DisplayModel
    {
        get => _displayModel;
        set => SetProperty(ref _displayModel, value);
    }

    public ICommand NavigateToChangeOrderLineItemDetailsPage { get; }

    /// <summary>
    /// Shows a loaded change order. The display model edits the response's own record from here on,
    /// so an add/edit page saves what it shows. The title is the order's name on the details
    /// pages only; the add/edit page keeps its own.
    /// </summary>
    protected void SetChangeOrderDetailUIElements(ChangeOrderDetailsResponse response, bool isDetailsPage = true)
    {
        var details = response.ChangeOrderDetails;
        details.ChangeOrderLineItemList ??= new List<ChangeOrderLineItem>();
        details.ApprovalList ??= new List<ChangeOrderApproval>();
        details.NotificationRecipients ??= new List<Core.Entities.Responses.Projects.AssignableUser>();

        DisplayModel.SetChangeOrderDetailsToAddOrEdit(details);
        DisplayModel.ProjectCurrency = _currentProjectHelper.ProjectCurrencySymbol;
        DisplayModel.ChangeOrderStatus = details.Status;
        DisplayModel.Name = details.Name;
        DisplayModel.IntroNotes = details.IntroNotes;
        DisplayModel.ClosingNotes = details.ClosingNotes;
        DisplayModel.TermsNotes = details.TermsNotes;
        DisplayModel.MemoNotes = details.InternalMemoNotes;
        DisplayModel.IsMemoNotesVisible = !details.InternalMemoNotes.IsBlank();
        DisplayModel.EffectOnCompletionNotes = details.EffectOnCompletionDateNotes;
        DisplayModel.ContractorOtherInfo = details.ContractorOtherInfo;
        DisplayModel.PayPalEmail = details.PayPalEmail;
        DisplayModel.ClearChoicesWhenCODeclined = details.ClearChoicesWhenDeclined;
        DisplayModel.ContractDate = GetDateOrNull(details.ContractDate);
        DisplayModel.PriorCompletionDate = GetDateOrNull(details.PriorSubstantialCompletionDate);
        DisplayModel.NewCompletionDate = GetDateOrNull(details.NewSubstantialCompletionDate);
        DisplayModel.ContractDateString = DisplayModel.ContractDate.ToString(_currentProjectHelper.ProjectDateFormat, true);
        DisplayModel.PriorCompletionDateString = DisplayModel.PriorCompletionDate.ToString(_currentProjectHelper.ProjectDateFormat, true);
        DisplayModel.NewCompletionDateString = DisplayModel.NewCompletionDate.ToString(_currentProjectHelper.ProjectDateFormat, true);
        if (details.AccountingConfig != null)
            DisplayModel.IsCOLinkedToAccountingSystem = details.AccountingConfig.IsCOLinkedToAccountingSystem;

        DisplayModel.HasNotificationRecipients = DisplayModel.AreNotificationRecipientsVisible = details.NotificationRecipients.Any();

        var otherApprovedChangeOrders = response.OtherApprovedChangeOrders ?? new List<ChangeOrder>();
        DisplayModel.IsOtherApprovedChangeOrdersRowVisible = otherApprovedChangeOrders.Any();
        DisplayModel.OtherApprovedChangeOrderNames = string.Join(", ", otherApprovedChangeOrders.Select(x => x.Name));
        DisplayModel.OtherApprovedChangeOrderAmount = otherApprovedChangeOrders.Sum(x => x.TotalAmount);

        SetChangeOrderDetailsStatusText(details);
        if (isDetailsPage)
            SetDetailsPageTitle(details.Name);
        SetupLineItemsToDisplay(details.ChangeOrderLineItemList);
        CalculateAndUpdateTotals(details);
    }

    /// <summary>
    /// The subtotal is the line items' differences (kept on the details, where the tax rate applies
    /// to it, the tax rounded to cents); the total adds the extra charge and the tax.
    /// </summary>
    protected void CalculateAndUpdateTotals(ChangeOrderDetails changeOrderDetails)
    {
        var subtotal = changeOrderDetails.SubTotal = (changeOrderDetails.ChangeOrderLineItemList ?? new List<ChangeOrderLineItem>()).Sum(x => x.Difference);
        if (changeOrderDetails.TaxRate != 0)
            changeOrderDetails.TaxAmount = Math.Round(changeOrderDetails.TaxRate * subtotal / 100, 2, MidpointRounding.AwayFromZero);

        DisplayModel.ExtraChargeDescription = changeOrderDetails.ExtraChargeDescription;
        DisplayModel.ExtraChargeAmount = changeOrderDetails.ExtraChargeAmount;
        DisplayModel.TaxName = changeOrderDetails.TaxName;
        DisplayModel.TaxRate = changeOrderDetails.TaxRate;
        DisplayModel.TaxAmount = changeOrderDetails.TaxAmount;
        DisplayModel.ChangeOrderSubtotalAmount = subtotal;
        DisplayModel.IsSubtotalRowVisible = changeOrderDetails.ExtraChargeAmount != 0 || changeOrderDetails.TaxAmount != 0;
        DisplayModel.ChangeOrderTotalAmount = subtotal + changeOrderDetails.ExtraChargeAmount + changeOrderDetails.TaxAmount;
        DisplayModel.TotalAmountIncludingOtherApprovedChangeOrders = DisplayModel.ChangeOrderTotalAmount + DisplayModel.OtherApprovedChangeOrderAmount;
    }

    protected void SetChangeOrderDetailsStatusText(ChangeOrderDetails changeOrderDetails) =>
        DisplayModel.StatusDisplayText = changeOrderDetails.Status.GetChangeOrderStatusStringFromEnum();

    protected void SetDetailsPageTitle(string changeOrderName) =>
        DisplayModel.PageTitle = $"{_currentProjectHelper.ProjectChangeOrderSingularName} - {changeOrderName}";

    protected void SetupLineItemsToDisplay(List<ChangeOrderLineItem> lineItems)
    {
        _lineItems = lineItems ?? new List<ChangeOrderLineItem>();
        // A new list, so what the page shows by whether it has lines is read again.
        DisplayModel.ChangeOrderLineItemList = new ObservableRangeCollection<ChangeOrderLineItemDisplayModel>(_lineItems.Select(x => x.GetChangeOrderLineItemDisplayModel()));
    }

    private async Task NavigateToChangeOrderLineItemDetailsPageAsync(ChangeOrderLineItemDisplayModel lineItemDisplay)
    {
        // A line item not saved yet has no server id, so its temporary guid finds it.
        var lineItem = _lineItems.FirstOrDefault(x => x.TemporaryGuid != Guid.Empty ? x.TemporaryGuid == lineItemDisplay.TemporaryGuid : x.ChangeOrderLineItemId == lineItemDisplay.ItemId);
        if (lineItem == null)
            return;

        await NavigationHelper.NavigateAsync<IChangeOrderLineItemDetailsPageViewModel>(Navigation, new ChangeOrderLineItemDetailsPageDataTransfer
        {
            LineItemDetailToShow = lineItem,
            ProjectFinancialStructure = _currentProjectHelper.FinancialStructure
        });
    }

    private static DateTime? GetDateOrNull(DateTime date) => date <= GlobalAppConstants.MinDateValue ? null : date;
}
