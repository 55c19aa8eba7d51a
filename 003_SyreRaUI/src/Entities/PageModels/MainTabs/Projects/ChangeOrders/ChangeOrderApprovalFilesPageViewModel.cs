/*
 * Lets the user tick each file and photo of a change order before signing the approval. The
 * transfer setter stores the change order data and sets the title, and the next load builds one
 * combined list from the base class's photo and file lists, newest upload first. Each toggle flips
 * one item and recomputes whether every item is selected, which controls the next toolbar text.
 * Moving on opens the signature page as a modal; when that page later sends true back, this page
 * pops itself.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using MvvmHelpers;

using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Shared;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class ChangeOrderApprovalFilesPageViewModel : MediaAttachmentsHandlerViewModel, IChangeOrderApprovalFilesPageViewModel
{
    private ChangeOrderApprovalFilesPageDataTransfer? _dataTransfer;
    private bool _isNextToolBarItemDisplayTextVisible;
    private ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> _allFilesAndPhotosDisplayList;
    private string? _pageTitle;
    /// <summary>
    /// Set by each transfer and cleared after a rebuild, so later loads without a new transfer keep
    /// the existing items and their selection state.
    /// </summary>
    private bool _shouldReload;

    public ChangeOrderApprovalFilesPageViewModel(IFileDownloadService fileDownloadService, IShareFileService shareFileService,
                                                 IAnalyticsService analyticsService, IMessageDialogService dialogService,
                                                 IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(fileDownloadService, shareFileService, analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        //Commands.
        Load = BaseCommand.FromTask(LoadDataAsync);
        ApprovalsMediaDisplayList = new();

        ToggleFileSelectionForApproval = BaseCommand.FromTask<DefaultMediaAttachmentDisplayModel>(ToggleFileSelectionForApprovalAsync);
        NavigateToApprovalSignaturePage = BaseCommand.FromTask(NavigateToApprovalSignaturePageAsync);
    }

    public override object? TransferredData 
    {
        set
        {
            if (value is not ChangeOrderApprovalFilesPageDataTransfer dataTransfer) return;

            _shouldReload = true;
            _dataTransfer = dataTransfer;
            // For a change order titled Deck, the title is the translated word for Approval, a
            // dash, and then Deck.
            PageTitle = $"{NavigatingViewModel.GetTranslation("Approval")} - {dataTransfer.ChangeOrderTitle}";
        }
    }

    #region Bindable Properties

    public ICommand ToggleFileSelectionForApproval { get; set; }

    public ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> ApprovalsMediaDisplayList 
    { get => _allFilesAndPhotosDisplayList; set => SetProperty(ref _allFilesAndPhotosDisplayList, value); }

    public bool IsNextToolBarItemDisplayTextVisible 
    { get => _isNextToolBarItemDisplayTextVisible; set => SetProperty(ref _isNextToolBarItemDisplayTextVisible, value); }

    public string? PageTitle { get => _pageTitle; set => SetProperty(ref _pageTitle, value); }

    #endregion

    #region Commands

    public ICommand NavigateToApprovalSignaturePage { get; }

    #endregion

    #region Private Methods

    /// <summary>
    /// Loads the change order's files to approve.
    /// </summary>
    /// <returns></returns>
    private async Task LoadDataAsync()
    {
        LoadCompleted = false;
        IsBusy = true;
        await LoadDataInternalAsync();
        // Recomputed after every load; All returns true on an empty list, so when there are no
        // files the next text shows at once.
        IsNextToolBarItemDisplayTextVisible = ApprovalsMediaDisplayList.All(x => x.IsSelected);
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync()
    {
        if (!_shouldReload) return;

        // Reached only after a transfer, which is also what sets _dataTransfer.
        SetupFileAndPhotoDisplayList(_dataTransfer.FilesToApprove);

        var allFilesAndPhotos = new System.Collections.Generic.List<DefaultMediaAttachmentDisplayModel>();

        // Photos and files are merged before sorting, so a file uploaded after two photos comes
        // first in the combined list.
        allFilesAndPhotos.AddRange(PhotoAttachmentDisplayList.ToList());
        allFilesAndPhotos.AddRange(FileAttachmentDisplayList.ToList());

        ApprovalsMediaDisplayList.Clear();
        ApprovalsMediaDisplayList.AddRange(allFilesAndPhotos.OrderByDescending(u => u.UploadedDate).ToList());

        // The collection instance is reused, so SetProperty never fires for it; this raises the
        // change for the property itself.
        OnPropertyChanged(nameof(ApprovalsMediaDisplayList));

        _shouldReload = false;
        await Task.CompletedTask;
    }

    private async Task ToggleFileSelectionForApprovalAsync(DefaultMediaAttachmentDisplayModel selectedFile)
    {
        // The item is changed in place, and only the all-selected flag is recomputed here.
        selectedFile.IsSelected = !selectedFile.IsSelected;

        IsNextToolBarItemDisplayTextVisible = ApprovalsMediaDisplayList.All(x => x.IsSelected);

        await Task.CompletedTask;
    }

    /// <summary>
    /// Navigates to the <see cref="ChangeOrderApprovalSignaturePageViewModel"/>.
    /// </summary>
    /// <returns></returns>
    private async Task NavigateToApprovalSignaturePageAsync()
    {
        // ContainsApprovedFiles is always true here, so after a successful approval the signature
        // page also sends true back to this page.
        var dataTransfer = new ChangeOrderApprovalSignaturePageDataTransfer()
        {
            ChangeOrderId = _dataTransfer.ChangeOrderId,
            ChangeOrderTitle = _dataTransfer.ChangeOrderTitle,
            ContainsApprovedFiles = true
        };

        await NavigationHelper.NavigateModalAsync<IChangeOrderApprovalSignaturePageViewModel>(Navigation, dataTransfer);
    }

    public override void ReceiveData<T>(object? dataToReceive)
    {
        // Only boolean true from the signature page triggers the pop; any other sender or value is
        // ignored.
        if (typeof(T) == typeof(IChangeOrderApprovalSignaturePageViewModel))
        {
            if (dataToReceive is bool and true)
                NavigationHelper.PopAsync(Navigation);
        }
    }

    #endregion

    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
