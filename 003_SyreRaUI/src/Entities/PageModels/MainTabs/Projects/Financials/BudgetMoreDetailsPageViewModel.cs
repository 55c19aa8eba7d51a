/*
 * Lists the individual budget entries of one accounting code line, which another page passes in as
 * the transferred data. Load clears the list, fills it with the entries sorted by display name,
 * and sets the title and currency symbol. Selecting a change-order entry opens its change-order
 * details page. Any other entry type does nothing.
 */
using System.Linq;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using PageModelInterface =
    SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials.IBudgetMoreDetailsPageViewModel;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

/// <summary>
/// _transferredBudgetItem is set only by TransferredData, so that must run before Load, or filling
/// the list fails and the error screen shows.
/// </summary>
public class BudgetMoreDetailsPageViewModel : NavigatingViewModel, PageModelInterface
{
    private readonly IProjectFinancialsHelper _projectFinancialsHelper;
    private AccountingCodeBudgetLineItem _transferredBudgetItem;
    private string _userCurrencySymbol;

    public BudgetMoreDetailsPageViewModel(IProjectFinancialsHelper projectFinancialsHelper,
        IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper,
        navigationHelper)
    {
        _projectFinancialsHelper = projectFinancialsHelper;
        Load = BaseCommand.FromTask(LoadDataAsync);
        BudgetLineItemsList = [];
        PopOutWhenViewFinancialsPermissionDenied = BaseCommand.FromTask(PopOutWhenViewFinancialsPermissionDeniedAsync);
        NavigateToBudgetLineItemDetail = BaseCommand.FromTask<BudgetLineItem>(NavigateToBudgetLineItemDetailAsync);
    }

    public override object TransferredData
    {
        set
        {
            // Values that are not an AccountingCodeBudgetLineItem are ignored and the earlier item
            // stays.
            if (value is not AccountingCodeBudgetLineItem itemTransfer) return;

            _transferredBudgetItem = itemTransfer;
        }
    }

    public ObservableRangeCollection<BudgetLineItem> BudgetLineItemsList { get; set; }

    public ICommand PopOutWhenViewFinancialsPermissionDenied { get; }

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => SetProperty(ref _userCurrencySymbol, value);
    }

    public ICommand NavigateToBudgetLineItemDetail { get; }

    /// <summary>
    /// The interface's Title and IsBusy are both forwarded to the inherited members, so they share
    /// one value.
    /// </summary>
    string PageModelInterface.Title
    {
        get => Title;
        set => Title = value;
    }

    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Only the displayed values are cleared; the transferred item is kept, so a later Load can
    /// rebuild the page from it.
    /// </summary>
    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }

    private async Task LoadDataAsync()
    {
        try
        {
            LoadCompleted = false;
            IsBusy = true;

            await ResetUIAsync();
            await SetUIElementsAsync();

            LoadCompleted = true;
            ShowErrorScreen = false;
        }
        catch (Exception exception)
        {
            ErrorHappened(exception);
            ShowErrorScreen = true;
        }
        finally
        {
            IsBusy = false;
        }

        await Task.CompletedTask;
    }

    private async Task PopOutWhenViewFinancialsPermissionDeniedAsync()
    {
        NavigationHelper.SendDataToModel<IBudgetMoreDetailsPageViewModel, IProjectOverviewPageViewModel>(true);
        await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, true);
    }

    private async Task ResetUIAsync()
    {
        // The list is cleared before SetUIElementsAsync adds to it, so loading twice does not
        // duplicate the entries.
        BudgetLineItemsList.Clear();
        Title = UserCurrencySymbol = string.Empty;

        await Task.CompletedTask;
    }

    private async Task SetUIElementsAsync()
    {
        // The entries are sorted by DisplayName and added in a single AddRange call.
        BudgetLineItemsList.AddRange(_transferredBudgetItem.BudgetLineList.OrderBy(item => item.DisplayName));
        var titlePrefix = GetTranslation("Details");
        // The title is the translated "Details" text, a dash, then the line's name, for example
        // "Details - Framing".
        Title = titlePrefix + " - " + _transferredBudgetItem.DisplayName;
        UserCurrencySymbol = _projectFinancialsHelper.UserCurrencySymbol;

        await Task.CompletedTask;
    }

    private async Task NavigateToBudgetLineItemDetailAsync(BudgetLineItem lineItem)
    {
        // Only change-order entries navigate, using the entry's AssociationId as the change order
        // id. Every other BudgetLineType falls through and the method ends without navigating.
        if (lineItem.BudgetLineType == BudgetLineType.ChangeOrder)
        {
            ChangeOrderDetailsPageDataTransfer changeOrderDetailsDataTransfer =
                new() { ChangeOrderId = lineItem.AssociationId };

            await NavigationHelper.NavigateAsync<IChangeOrderDetailsPageViewModel>(Navigation,
                changeOrderDetailsDataTransfer);
        }

        await Task.CompletedTask;
    }
}
