/*
 * Shows a list of change order line items that another page hands over as transferred data: the
 * setter stores the raw list, and the load command later maps each item into a display row in the
 * bindable collection. The raw list is held in a private field between those two steps, so it must
 * be transferred before the page loads for anything to show. Nothing is fetched here, and the
 * currency symbol is read from the current project helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class ChangeOrderAllLineItemsPageViewModel : NavigatingViewModel, IChangeOrderAllLineItemsPageViewModel
{
    /// <summary>
    /// Raw items from the last valid transfer; null until one arrives, which leaves the display
    /// list empty after load.
    /// </summary>
    private List<ChangeOrderLineItem> _lineItemsList;
    private string? _projectCurrencySymbol;
    private ICurrentProjectHelper _currentProjectHelper;

    public ChangeOrderAllLineItemsPageViewModel(ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, 
                                                IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;

        LineItemsList = new();

        //Commands.
        Load = BaseCommand.FromTask(LoadDataAsync);
    }

    public override object? TransferredData 
    {
        set
        {
            // Values of any other type are ignored, keeping the list from an earlier transfer.
            if (value is not List<ChangeOrderLineItem> lineItemsList) return;

            _lineItemsList = lineItemsList;
        }
    }

    #region Bindable Properties

    public MvvmHelpers.ObservableRangeCollection<ChangeOrderLineItemDisplayModel> LineItemsList { get; }

    /// <summary>
    /// Read from the helper on each access rather than stored, so it follows whatever project the
    /// helper currently holds.
    /// </summary>
    public string? ProjectCurrencySymbol => _currentProjectHelper.ProjectCurrencySymbol;

    #endregion

    #region Private Methods

    /// <summary>
    /// Loads the transferred <see cref="ChangeOrderLineItem"/>s into the display list.
    /// </summary>
    /// <returns></returns>
    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;

        // Cleared first so that reloading does not append a second copy of the same rows.
        LineItemsList.Clear();
        await PrepareLineItemsToDisplay(_lineItemsList);

        IsBusy = false;
        LoadCompleted = true;

        await Task.CompletedTask;
    }

    protected override async Task ClearModelData()
    {
        LineItemsList.Clear();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Maps the Line Item data model into the object used to display it.
    /// </summary>
    /// <returns></returns>
    private async Task PrepareLineItemsToDisplay(List<ChangeOrderLineItem> lineItemsList)
    {
        // A null list, as when no transfer has happened, returns before adding anything. Otherwise
        // each item becomes one row in the same order, with its name as the second label, its
        // category as the third label, its price as the amount and a chevron shown; for example,
        // three items give three rows.
        if (lineItemsList is null) return;

        //For Details.
        LineItemsList.AddRange(lineItemsList.Select(lineItem => new ChangeOrderLineItemDisplayModel
        {
            SecondLabelText = lineItem.Name,
            ItemId = lineItem.ChangeOrderLineItemId,
            ThirdLabelText = lineItem.Category,
            ShowChevron = true,
            LineItemAmount = lineItem.Price
        }).ToList());

        await Task.CompletedTask;
    }

    #endregion

    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
