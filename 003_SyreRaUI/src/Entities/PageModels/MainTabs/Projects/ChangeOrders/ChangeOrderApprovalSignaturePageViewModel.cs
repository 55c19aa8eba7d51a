/*
 * Collects a drawn signature and approves a change order with it. The transfer setter resets the
 * stored signature and hides the approve text, and the signature commands keep the stored contents
 * and that text in step as the user draws or clears. The approve command sends the change order
 * id, the current project id and the signature to the change orders service. On success it
 * notifies the details and list pages, closes the modal, and then notifies the approval files page
 * if files were approved first; validation errors and exceptions show an error dialog.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class ChangeOrderApprovalSignaturePageViewModel : NavigatingViewModel, IChangeOrderApprovalSignaturePageViewModel
{
    private int _changeOrderId;
    private string _pageTitle;
    private string? _signatureContents;
    private bool _isApproveToolbarTextVisible;
    private bool _containsApprovedFiles;
    private IChangeOrdersService _changeOrdersService;
    private ICurrentProjectHelper _currentProjectHelper;
    private IValidationHelper _validationHelper;

    public ChangeOrderApprovalSignaturePageViewModel(IValidationHelper validationHelper, ICurrentProjectHelper currentProjectHelper, 
                                                     IChangeOrdersService changeOrdersService, IAnalyticsService analyticsService,
                                                     IMessageDialogService dialogService, IUserDataHelper userDataHelper,
                                                     INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _validationHelper = validationHelper;
        _changeOrdersService = changeOrdersService;
        _currentProjectHelper = currentProjectHelper;

        //Commands.
        Load = BaseCommand.FromTask(LoadDataAsync);
        ApproveChangeOrder = BaseCommand.FromTask(ApproveChangeOrderAsync);
        StoreSignatureContents = BaseCommand.FromTask<string>(StoreSignatureContentsAsync);
        DisableApproveToolbar = BaseCommand.FromTask(DisableApproveToolbarAsync);
    }

    public override object? TransferredData 
    {
        set
        {
            if (value is not ChangeOrderApprovalSignaturePageDataTransfer dataTransfer) return;
            
            // Each new transfer starts with an empty signature, so a signature left from an
            // earlier change order is not reused.
            _signatureContents = string.Empty;
            _containsApprovedFiles = dataTransfer.ContainsApprovedFiles;
            _changeOrderId = dataTransfer.ChangeOrderId;
            PageTitle = $"{NavigatingViewModel.GetTranslation("Approval")} - {dataTransfer.ChangeOrderTitle}";
            IsApproveToolbarTextVisible = false;
        }
    }

    protected override async Task ClearModelData() => await Task.CompletedTask;

    private async Task LoadDataAsync()
    {
        LoadCompleted = true;
        IsBusy = false;

        // Recomputed on load so that the approve text matches whatever signature is stored when
        // the page appears.
        IsApproveToolbarTextVisible = !_signatureContents.IsBlank();

        await Task.CompletedTask;
    }

    #region Bindable Properties

    public string? PageTitle { get => _pageTitle; set => SetProperty(ref _pageTitle, value); }

    #endregion

    #region Commands

    public ICommand ApproveChangeOrder { get; }

    public ICommand StoreSignatureContents { get; }

    public ICommand DisableApproveToolbar { get; }

    public bool IsApproveToolbarTextVisible 
    { get => _isApproveToolbarTextVisible; set => SetProperty(ref _isApproveToolbarTextVisible, value); }

    #endregion

    #region Private Methods

    private async Task ApproveChangeOrderAsync()
    {
        try
        {
            // With no signature nothing is sent, but the finally block still runs and sets IsBusy
            // false and LoadCompleted true.
            if (_signatureContents.IsBlank())
                return;

            IsBusy = true;
            LoadCompleted = false;

            var result = await _changeOrdersService.ApproveChangeOrderAsync(_changeOrderId, _currentProjectHelper.ProjectId, _signatureContents);

            // A validation error from the service is not shown in detail; the helper's default
            // error message is displayed instead.
            if (!result.ValidationError)
            {
                // Cleared so the stored signature cannot be approved a second time from this page.
                _signatureContents = string.Empty;

                // The details page and the list are told of the approval before this modal closes.
                NavigationHelper.SendDataToModel<IChangeOrderApprovalSignaturePageViewModel, IChangeOrderDetailsPageViewModel>(true);
                NavigationHelper.SendDataToModel<IChangeOrderApprovalSignaturePageViewModel, IChangeOrderListPageViewModel>(true);
                await NavigationHelper.PopAsync(Navigation);

                // Sent after the pop, so the approval files page, now on top, receives true and
                // pops itself as well.
                if (_containsApprovedFiles)
                    NavigationHelper.SendDataToModel<IChangeOrderApprovalSignaturePageViewModel, IChangeOrderApprovalFilesPageViewModel>(true);
            }
            else
            {
                var error = _validationHelper.GetDefaultErrorMessage();
                await DisplayMessage(error.Title, error.Content, GetTranslation("Ok"));
            }
        }
        catch (Exception e)
        {
            // Exceptions from the service or from navigation get a message built from the
            // exception itself.
            var error = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(error.Title, error.Content, GetTranslation("Ok"));
        }
        finally
        {
            // Runs on every path, including the early return, so the page does not stay busy.
            IsBusy = false;
            LoadCompleted = true;
        }
    }

    private async Task StoreSignatureContentsAsync(string contents)
    {
        // Called with the current drawing contents; the approve text shows when they are not blank
        // and hides when they become blank.
        IsApproveToolbarTextVisible = !contents.IsBlank();
        _signatureContents = contents;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Called when the signature is cleared; the stored contents are cleared and the approve text is
    /// hidden.
    /// </summary>
    private async Task DisableApproveToolbarAsync()
    {
        //Only to know when the signature was cleared.

        IsApproveToolbarTextVisible = false;
        // Clearing the stored contents as well keeps ApproveChangeOrderAsync from sending a
        // cleared signature.
        _signatureContents = string.Empty;

        await Task.CompletedTask;
    }

    #endregion

    /// <summary>
    /// Maps the interface's IsBusy onto the base flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
