using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Takes the approver's reason and declines the change order with it; without a reason the editor
/// keeps the focus and nothing is sent.
/// </summary>
public class ChangeOrderDeclineReasonPageViewModel : NavigatingViewModel, IChangeOrderDeclineReasonPageViewModel
{
    private readonly IChangeOrdersService _changeOrdersService;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IValidationHelper _validationHelper;
    private int _changeOrderId;
    private string? _declineReason;

    public ChangeOrderDeclineReasonPageViewModel(IValidationHelper validationHelper, ICurrentProjectHelper currentProjectHelper,
        IChangeOrdersService changeOrdersService, IAnalyticsService analyticsService, IMessageDialogService dialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _validationHelper = validationHelper;
        _changeOrdersService = changeOrdersService;
        _currentProjectHelper = currentProjectHelper;

        Load = BaseCommand.FromTask(LoadDataAsync);
        DeclineChangeOrder = BaseCommand.FromTask(DeclineChangeOrderAsync);
    }

    /// <summary>
    /// The change order's id; each hand-over starts with an empty reason.
    /// </summary>
    public override object? TransferredData
    {
        set
        {
            if (value is not int changeOrderId) return;

            _changeOrderId = changeOrderId;
            DeclineReason = string.Empty;
        }
    }

    public ICommand DeclineChangeOrder { get; }

    public string? DeclineReason { get => _declineReason; set => SetProperty(ref _declineReason, value); }

    protected override Task ClearModelData()
    {
        DeclineReason = string.Empty;
        return Task.CompletedTask;
    }

    private Task LoadDataAsync()
    {
        LoadCompleted = true;
        IsBusy = false;
        return Task.CompletedTask;
    }

    private async Task DeclineChangeOrderAsync()
    {
        if (IsBusy)
            return;

        if (DeclineReason.IsBlank())
        {
            MessagingCenter.Instance.Send(this, "FocusChangeOrderDeclineReasonTextEditor");
            return;
        }

        try
        {
            IsBusy = true;
            var result = await _changeOrdersService.DeclineChangeOrderAsync(_changeOrderId, _currentProjectHelper.ProjectId, DeclineReason.Trim());

            if (result.ValidationError)
            {
                var error = _validationHelper.GetDefaultErrorMessage();
                await DisplayMessage(error.Title, error.Content, GetTranslation("Ok"));
                return;
            }

            // The details page and the list read the change order again.
            NavigationHelper.SendDataToModel<IChangeOrderDeclineReasonPageViewModel, IChangeOrderDetailsPageViewModel>(true);
            NavigationHelper.SendDataToModel<IChangeOrderDeclineReasonPageViewModel, IChangeOrderListPageViewModel>(true);
            DeclineReason = string.Empty;
            await NavigationHelper.PopAsync(Navigation);
        }
        catch (Exception e)
        {
            var error = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(error.Title, error.Content, GetTranslation("Ok"));
        }
        finally
        {
            IsBusy = false;
        }
    }

    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
