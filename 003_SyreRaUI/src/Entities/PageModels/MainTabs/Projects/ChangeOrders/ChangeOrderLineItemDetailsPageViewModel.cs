/*
 * Shows the amounts and labels of a single change order line item that another page passes in. The
 * TransferredData setter keeps the transfer object and builds the page title. The Load and Retry
 * command then copies the line item's price, allowance and difference into bindable properties and
 * picks their labels from the project's financial structure. The data must be transferred before
 * the command runs, because LoadDataAsync reads _dataTransfer without a null check.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class ChangeOrderLineItemDetailsPageViewModel : NavigatingViewModel, IChangeOrderLineItemDetailsPageViewModel
{
    /// <summary>
    /// Set only by the TransferredData setter and read by LoadDataAsync.
    /// </summary>
    private ChangeOrderLineItemDetailsPageDataTransfer _dataTransfer;
    private ChangeOrderLineItemDisplayModel _lineItemDisplay;
    private decimal _clientPriceOrRevisedBudget;
    private decimal _allowanceOrBudget;
    private decimal _differenceAmount;
    private string _allowanceOrBudgetDisplayText;
    private string _clientPriceOrRevisedBudgetDisplayText;
    private string _projectCurrency;
    private string _pageTitle;
    private readonly ICurrentProjectHelper _currentProjectHelper;

    public ChangeOrderLineItemDetailsPageViewModel(ICurrentProjectHelper currentProjectHelper,
        IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;
        // Load and Retry share one command instance, so a retry repeats exactly the same load.
        Load = Retry = BaseCommand.FromTask(LoadDataAsync);
    }

    public override object TransferredData
    {
        set
        {
            if (value is not ChangeOrderLineItemDetailsPageDataTransfer changeOrderLineItemDetailsPageDataTransfer)
                return;

            // The title is the project's singular change order name, a space, and the translation
            // for the Line_Item key.
            PageTitle = _currentProjectHelper.ProjectChangeOrderSingularName + " " +
                        GetTranslation("Line_Item");
            _dataTransfer = changeOrderLineItemDetailsPageDataTransfer;
        }
    }

    public ChangeOrderLineItemDisplayModel LineItemDisplay
    {
        get => _lineItemDisplay;
        set => SetProperty(ref _lineItemDisplay, value);
    }

    public decimal ClientPriceOrRevisedBudget
    {
        get => _clientPriceOrRevisedBudget;
        set => SetProperty(ref _clientPriceOrRevisedBudget, value);
    }

    public decimal AllowanceOrBudget
    {
        get => _allowanceOrBudget;
        set => SetProperty(ref _allowanceOrBudget, value);
    }

    public decimal DifferenceAmount
    {
        get => _differenceAmount;
        set => SetProperty(ref _differenceAmount, value);
    }

    public string AllowanceOrBudgetDisplayText
    {
        get => _allowanceOrBudgetDisplayText;
        set => SetProperty(ref _allowanceOrBudgetDisplayText, value);
    }

    public string ClientPriceOrRevisedBudgetDisplayText
    {
        get => _clientPriceOrRevisedBudgetDisplayText;
        set => SetProperty(ref _clientPriceOrRevisedBudgetDisplayText, value);
    }

    public string ProjectCurrency
    {
        get => _projectCurrency;
        set => SetProperty(ref _projectCurrency, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    /// <summary>
    /// Nothing is cached beyond the bound properties, so there is nothing to clear.
    /// </summary>
    protected override Task ClearModelData()
    {
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        // IsBusy and LoadCompleted bracket the load; they are set back only after all the
        // properties below have been filled.
        IsBusy = true;
        LoadCompleted = false;

        ProjectCurrency = _currentProjectHelper.ProjectCurrencySymbol;

        LineItemDisplay =
            _dataTransfer.LineItemDetailToShow.GetChangeOrderLineItemDisplayModel();

        // The three amounts are copied as they are stored; the difference is not computed again
        // here.
        ClientPriceOrRevisedBudget = _dataTransfer.LineItemDetailToShow.Price;
        AllowanceOrBudget = _dataTransfer.LineItemDetailToShow.Allowance;
        DifferenceAmount = _dataTransfer.LineItemDetailToShow.Difference;

        // A Quote project labels the two amounts Client_Price and Allowance, while any other
        // structure labels them RevisedBudget and Budget. The numbers are the same in both cases,
        // and only the labels change.
        if (_dataTransfer.ProjectFinancialStructure == ProjectFinancialStructure.Quote)
        {
            ClientPriceOrRevisedBudgetDisplayText = GetTranslation("Client_Price");
            AllowanceOrBudgetDisplayText = GetTranslation("Allowance");
        }
        else
        {
            ClientPriceOrRevisedBudgetDisplayText = GetTranslation("RevisedBudget");
            AllowanceOrBudgetDisplayText = GetTranslation("Budget");
        }

        LoadCompleted = true;
        IsBusy = false;

        // The method does no asynchronous work, so all of it runs before the returned task
        // completes; this await only satisfies the async signature.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Explicit interface member that forwards to the inherited IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
