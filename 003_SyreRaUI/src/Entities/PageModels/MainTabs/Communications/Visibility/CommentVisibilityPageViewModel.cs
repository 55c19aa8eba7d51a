/*
 * View model for a page that changes who can see one comment: it toggles the comment's client and
 * partner visibility, edits the partners on the conversation, and opens the move-comment page. The
 * page gets a CommentVisibilityPageDataTransfer through TransferredData, then Load fetches the
 * conversation visibility settings from the communication service and UpdateUIAsync derives the
 * buttons, switches and partner list from them. Each toggle flips the comment's flag first, calls
 * the service, and flips it back if the call fails. Partner edits take a round trip: a flag is set
 * before opening the select-partners page, ReceiveData stores what that page sends back, and the
 * next Load sends the add/remove difference instead of reloading. TransferredData must be set
 * before Load, because most methods read _trasferredData and SelectedComment directly.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.Visibility;

/// <summary>
/// IsBusy, LoadCompleted, ShowErrorScreen, Load, Retry, UserData and the dialog and navigation
/// helpers used below are not declared here and come from NavigatingViewModel.
/// </summary>
public class CommentVisibilityPageViewModel : NavigatingViewModel, ICommentVisibilityPageViewModel
{
    //Private variables
    private bool _isPageHeaderVisible;
    /// <summary>
    /// Set just before opening the select-partners page; the next LoadDataAsync reads and clears
    /// it, so coming back to this page does not refetch settings from the service.
    /// </summary>
    private bool _navigatingToSelectPartners;

    /// <summary>
    /// Set by ReceiveData when the partner page returns a result, and cleared only after the
    /// service accepts the partner update.
    /// </summary>
    private bool _isPartnersUpdated;
    private bool _isMoveCommentButtonVisible;
    //Private services
    private readonly ICommunicationService _communicationService;
    private readonly IConnectivity _connectivity;
    /// <summary>
    /// Bound copy of the conversation partners, rebuilt on each UpdateUIAsync.
    /// </summary>
    private List<UserInfo> _selectedPartners;
    /// <summary>
    /// Partner list chosen on the select-partners page, waiting to be compared with
    /// VisibilitySettings.ConversationPartners; cleared after a successful save.
    /// </summary>
    private List<UserInfo> _updatedPartners;
    private bool _clientMessageVisibility;
    private bool _partnerMessageVisibility;
    private bool _isPartnerListPopulated;
    private bool _isUpdatePartnerVisible;
    private ConversationVisibilitySettings _visibilitySettings;
    private CommentVisibilityPageDataTransfer _trasferredData;

    /// <summary>
    ///     Resolves dependencies using constructor injection.
    /// </summary>
    /// <param name="communicationService"></param>
    /// <param name="connectivity"></param>
    /// <param name="analyticsService"></param>
    /// <param name="dialogService"></param>
    /// <param name="userDataHelper"></param>
    /// <param name="navigationHelper"></param>
    public CommentVisibilityPageViewModel(ICommunicationService communicationService,
                                          IConnectivity connectivity,
                                          IAnalyticsService analyticsService,
                                          IMessageDialogService dialogService,
                                          IUserDataHelper userDataHelper,
                                          INavigationHelper navigationHelper) : base(analyticsService,
        dialogService,
        userDataHelper,
        navigationHelper)
    {
        _communicationService = communicationService;
        _connectivity = connectivity;

        // Starts as an empty list so that ReceiveData's Clear and the add/remove comparisons have
        // a list to work on before any partner result arrives.
        _updatedPartners = new();

        // Each command wraps one async method via BaseCommand.FromTask.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync());
        ToggleClientVisibility = BaseCommand.FromTask(async () => await ToggleClientVisibilityAsync());
        TogglePartnerVisibility = BaseCommand.FromTask(async () => await TogglePartnerVisibilityAsync());
        NavigateToUpdatePartners = BaseCommand.FromTask(async () => await NavigateToUpdatePartnersAsync());
        NavigateToMoveComment = BaseCommand.FromTask(async () => await NavigateToMoveCommentAsync());
        // Retry runs the same LoadDataAsync as Load, including its branch for returning from the
        // partner page.
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync());
    }

    #region Variables

    //Getters, Setters, and Commands
    public bool IsPageHeaderVisible
    {
        get => _isPageHeaderVisible;
        set => SetProperty(ref _isPageHeaderVisible, value);
    }

    public override object TransferredData
    {
        set
        {
            // Any other transfer type is ignored, and the previous comment and project ids stay in
            // place.
            if (value is not CommentVisibilityPageDataTransfer data) return;
            _trasferredData = data;
            SelectedComment = _trasferredData.Comment;
            // The new page's switches bind these at once, so they start from this comment's values.
            ClientMessageVisibility = SelectedComment.IsVisibleToClient;
            PartnerMessageVisibility = SelectedComment.IsVisibleToPartner;
        }
    }

    public bool IsMoveCommentButtonVisible
    {
        get => _isMoveCommentButtonVisible;
        set => SetProperty(ref _isMoveCommentButtonVisible, value);
    }

    public bool IsPartnerListPopulated
    {
        get => _isPartnerListPopulated;
        set => SetProperty(ref _isPartnerListPopulated, value);
    }

    public bool IsUpdatePartnerVisible
    {
        get => _isUpdatePartnerVisible;
        set => SetProperty(ref _isUpdatePartnerVisible, value);
    }

    public bool ClientMessageVisibility
    {
        get => _clientMessageVisibility;
        set => SetProperty(ref _clientMessageVisibility, value);
    }

    public bool PartnerMessageVisibility
    {
        get => _partnerMessageVisibility;
        set => SetProperty(ref _partnerMessageVisibility, value);
    }

    public ConversationVisibilitySettings VisibilitySettings
    {
        get => _visibilitySettings;
        set => SetProperty(ref _visibilitySettings, value);
    }

    public Comment SelectedComment { get; set; }

    public List<UserInfo> SelectedPartners
    {
        get => _selectedPartners;
        set => SetProperty(ref _selectedPartners, value);
    }

    public DateFormat UserDateFormat => UserInfo.DateFormat;

    public ICommand NavigateToMoveComment { get; }

    public ICommand NavigateToUpdatePartners { get; }

    public ICommand ToggleClientVisibility { get; }

    public ICommand TogglePartnerVisibility { get; }

    #endregion

    #region Clear Model Data

    /// <summary>
    /// Resets the comment, the settings and the derived flags; the two switch values are left for
    /// TransferredData to overwrite with the next comment's values.
    /// </summary>
    protected override Task ClearModelData()
    {
        SelectedComment = null;
        // SelectedPartners is null until the first UpdateUIAsync, hence the null check; it is a
        // separate list, so clearing it leaves the settings' partner list untouched.
        SelectedPartners?.Clear();
        VisibilitySettings = null;
        IsMoveCommentButtonVisible = false;
        IsPartnerListPopulated = false;
        IsUpdatePartnerVisible = false;
        return Task.CompletedTask;
    }

    #endregion

    #region Load Data Async Methods

    private async Task LoadDataAsync()
    {
        
        // Return from the select-partners page: settings are not refetched. If no result was
        // received, nothing more happens; otherwise only the partner change is saved, and
        // UpdateCommentPartnersAsync sets IsBusy itself.
        if (_navigatingToSelectPartners)
        {
            LoadCompleted = true;
            _navigatingToSelectPartners = false;
            if (!_isPartnersUpdated)
                return;
            await UpdateCommentPartnersAsync();
            return;
        }

        // LoadCompleted stays false while the settings and UI are being loaded.
        IsBusy = true;
        LoadCompleted = false;

        try
        {
            await LoadVisibilitySettingsAsync();
            await UpdateUIAsync();
            ShowErrorScreen = false;
        }
        catch (Exception exception)
        {
            // Failures in the settings fetch or in UpdateUIAsync go to ErrorHappened;
            // ShowErrorScreen is set to false only on success.
            ErrorHappened(
                exception,
                "/Users/runner/work/1/s/SyreRaMobile/UI/Entities/PageModels/MainTabs/Communications/Visibility/CommentVisibilityPageViewModel.cs");
        }
        finally
        {
            // Runs on success and on failure, so the page never stays busy after a full load.
            IsBusy = false;
            LoadCompleted = true;
        }
    }

    /// <summary>
    ///     Loads ConversationVisibilitySettings for Partner Emails for the selected comment.
    /// </summary>
    private async Task LoadVisibilitySettingsAsync()
    {
        // Get Response
        var response = await _communicationService.GetConversationVisibilitySettings(
            _trasferredData.IsBid ? _trasferredData.BidderId : SelectedComment.CommentFK,
            SelectedComment.CommentOId,
            SelectedComment.CommentTypeId,
            _trasferredData.ProjectId,
            false,
            true);

        // The id passed first is BidderId when the transfer is a bid and the comment's CommentFK
        // otherwise; every service call in this class makes the same choice.
        VisibilitySettings = new(response);

        await Task.CompletedTask;
    }

    #endregion

    //Private methods
    #region Update Comment Visibility Methods

    /// <summary>
    ///     A method to update whether comment is visible to client or not.
    /// </summary>
    private async Task ToggleClientVisibilityAsync()
    {
        // The bound switch has already written its new value to ClientMessageVisibility; if it
        // equals the comment's stored flag there is nothing to save and the service is not called.
        if (SelectedComment == null || ClientMessageVisibility == SelectedComment.IsVisibleToClient)
            return;

        var clientVisibilityBeforeSaving = SelectedComment.IsVisibleToClient;
        // The flag is flipped before the call because UpdateCommentVisibilityAsync sends
        // SelectedComment.IsVisibleToClient as the new value. Example: switch turned on while the
        // flag is false → flag set true and true is sent; if the call fails, the flag returns to
        // false and the switch is set back to off.
        SelectedComment.IsVisibleToClient = !clientVisibilityBeforeSaving;
        var response = await UpdateCommentVisibilityAsync(isUserComment: true);
        if (!response)
            SelectedComment.IsVisibleToClient = clientVisibilityBeforeSaving;
        // Brings the switch in line with the saved outcome, whether the call succeeded or not.
        ClientMessageVisibility = SelectedComment.IsVisibleToClient;
    }

    /// <summary>
    ///     A method to update whether comment is visible to partner or not.
    /// </summary>
    private async Task TogglePartnerVisibilityAsync()
    {
        // Same guard and flip-then-revert steps as the client toggle, using the partner flag and
        // endpoint.
        if (SelectedComment == null || PartnerMessageVisibility == SelectedComment.IsVisibleToPartner)
            return;

        var partnerVisibilityBeforeSaving = SelectedComment.IsVisibleToPartner;
        SelectedComment.IsVisibleToPartner = !partnerVisibilityBeforeSaving;
        var response = await UpdateCommentVisibilityAsync(isUserComment: false);
        if (!response)
            SelectedComment.IsVisibleToPartner = partnerVisibilityBeforeSaving;
        PartnerMessageVisibility = SelectedComment.IsVisibleToPartner;
    }

    /// <summary>
    ///     A private method that makes the web service call for updating comment visibility.
    /// </summary>
    private async Task<bool> UpdateCommentVisibilityAsync(bool isUserComment)
    {
        // isUserComment true selects the client-visibility endpoint and false the
        // partner-visibility endpoint; both send the flag the caller has just flipped.
        var errorTitle = GetTranslation("Default_Error_Title");
        try
        {
            SyreRa.Core.Entities.Responses.Comments.UpdateCommentOperationResult response;
            if (isUserComment)
            {
                // Get Response
                response = await _communicationService.UpdateCommentClientVisibility(
                    _trasferredData.IsBid ? _trasferredData.BidderId : SelectedComment.CommentFK,
                    SelectedComment.CommentOId,
                    SelectedComment.CommentTypeId,
                    _trasferredData.ProjectId,
                    SelectedComment.IsVisibleToClient);
            }
            else
            {
                // Get Response
                response = await _communicationService.UpdateCommentPartnerVisibility(
                    _trasferredData.IsBid ? _trasferredData.BidderId : SelectedComment.CommentFK,
                    SelectedComment.CommentOId,
                    SelectedComment.CommentTypeId,
                    _trasferredData.ProjectId,
                    SelectedComment.IsVisibleToPartner);
            }

            // A response without ValidationError counts as success, and true is sent to the
            // conversation thread view model through SendDataToModel.
            if (!response.ValidationError)
            {
                NavigationHelper
                    .SendDataToModel<ICommentVisibilityPageViewModel, IConversationThreadPageViewModel>(true);
                return true;
            }

            await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
            return false;
        }
        catch (Exception exception)
        {
            // Exceptions are logged and shown as a dialog: the connection-failure text when
            // offline, the generic error otherwise. Both paths return false, so the caller
            // restores the comment's flag.
            LogException(exception);
            if (!_connectivity.IsConnected)
                await DisplayMessage(errorTitle,
                    GetTranslation("ConnectionFailure"),
                    GetTranslation("MessageDialog_Close_Label"));
            else
                await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
            return false;
        }
    }

    /// <summary>
    ///     A private method that makes the web service call for updating partners.
    /// </summary>
    private async Task UpdateCommentPartnersAsync()
    {
        // Sends only the difference between the stored partners and _updatedPartners; the add and
        // remove id lists are computed as arguments, before ConversationPartners is replaced.
        var errorTitle = GetTranslation("Default_Error_Title");
        IsBusy = true;
        try
        {
            // Get Response
            var response = await _communicationService.UpdateCommentPartners(
                false,
                _trasferredData.IsBid ? _trasferredData.BidderId : SelectedComment.CommentFK,
                string.Empty,
                GetPartnerIdsToAdd(),
                GetPartnerIdsToRemove(),
                SelectedComment.CommentOId,
                SelectedComment.CommentTypeId,
                _trasferredData.ProjectId,
                false
            );
            if (!response.ValidationError)
            {
                // The stored partner list is replaced only after the service accepts the change,
                // then the UI is rebuilt from it and the pending selection is cleared.
                VisibilitySettings.ConversationPartners = _updatedPartners.ToList();
                await UpdateUIAsync();
                _updatedPartners.Clear();
                _isPartnersUpdated = false;
                return;
            }

            // On a validation error _updatedPartners and _isPartnersUpdated keep their values, and
            // the stored partner list is unchanged.
            await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
        }
        catch (Exception exception)
        {
            LogException(exception);
            if (!_connectivity.IsConnected)
                await DisplayMessage(errorTitle,
                    GetTranslation("ConnectionFailure"),
                    GetTranslation("MessageDialog_Close_Label"));
            else
                await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    ///     Navigates to a page where a User selects Partners.
    /// </summary>
    private async Task NavigateToUpdatePartnersAsync()
    {
        // ToList hands the select page new lists, so adding or removing entries there does not
        // change the lists held in VisibilitySettings.
        var dataTransfer = new SelectPartnerPageDataTransfer
        {
            AllPartners = VisibilitySettings.ProjectPartners.ToList(),
            SelectedPartners = VisibilitySettings.ConversationPartners.ToList(),
            IsFromCommentVisibilityPage = true
        };
        // Set before navigating so that the Load that runs when this page shows again takes the
        // partner branch.
        _navigatingToSelectPartners = true;
        await NavigationHelper.NavigateAsync<ISelectPartnersPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    ///     Navigates to a page where a User selects current topic.
    /// </summary>
    private async Task NavigateToMoveCommentAsync()
    {
        // Passes the same Comment instance, not a copy, together with the project id.
        var dataTransfer = new MoveCommentPageDataTransfer
        {
            Comment = SelectedComment,
            ProjectId = _trasferredData.ProjectId
        };

        await NavigationHelper.NavigateAsync<IMoveCommentTopicPageViewModel>(Navigation, dataTransfer);
    }

    #endregion

    #region Private Methods

    /// <summary>
    ///     Returns all Partners which will be added.
    /// </summary>
    private List<int> GetPartnerIdsToAdd()
    {
        // Ids in the new selection with no matching UserOId among the current partners. Example:
        // current {1, 2}, selected {2, 3} → adds [3].
        return _updatedPartners.Where(selectedPartner =>
                VisibilitySettings.ConversationPartners
                    .All(partner => partner.UserOId != selectedPartner.UserOId))
            .Select(user => user.UserOId).ToList();
    }

    /// <summary>
    ///     Returns all Partners which will be removed.
    /// </summary>
    private List<int> GetPartnerIdsToRemove()
    {
        // Ids among the current partners with no match in the new selection. With current {1, 2}
        // and selected {2, 3} this gives [1]; with an empty selection every current partner is
        // removed.
        return VisibilitySettings.ConversationPartners.Where(partner => _updatedPartners
                .All(selectedPartner => partner.UserOId != selectedPartner.UserOId))
            .Select(user => user.UserOId).ToList();
    }

    /// <summary>
    ///     Method that updates all UI Controls.
    /// </summary>
    private async Task UpdateUIAsync()
    {
        // The move button shows only for builders (the contractor's users, whose type is
        // Contractor), and only when the comment is not a legacy move type and has no moved text.
        IsMoveCommentButtonVisible = UserType.Contractor ==
                                     UserData?.CurrentUserType &&
                                     SelectedComment.CommentTypeId != SyreRa.Core.Entities.Enums.CommentType
                                         .CommunicationLegacyMove &&
                                     !SelectedComment
                                         .CommentMovedTextExists;
        // Reads the transferred comment, which is the same instance TransferredData assigned to
        // SelectedComment, so toggles saved earlier are reflected.
        ClientMessageVisibility = _trasferredData.Comment.IsVisibleToClient;
        PartnerMessageVisibility = _trasferredData.Comment.IsVisibleToPartner;
        // The header, and partner editing below, require the Contractor user type; a null UserData
        // makes both false.
        IsPageHeaderVisible = UserType.Contractor == UserData?.CurrentUserType;
        var isAdminHero = UserType.Contractor == UserData?.CurrentUserType;
        // Partner editing is offered only when partner visibility is Hidden or SpecificUsers.
        IsUpdatePartnerVisible = isAdminHero &&
                                 (ConversationVisibilityType.Hidden ==
                                  VisibilitySettings.PartnerConversationVisibilityType ||
                                  ConversationVisibilityType.SpecificUsers ==
                                  VisibilitySettings.PartnerConversationVisibilityType);
        IsPartnerListPopulated = VisibilitySettings.ConversationPartners.HasItems();
        // A new list built from the partners, so clearing SelectedPartners in ClearModelData does
        // not empty the settings list.
        SelectedPartners = new(VisibilitySettings.ConversationPartners);
        await Task.CompletedTask;
    }
    #endregion

    #region Receive Data
    /// <summary>
    /// Handles only results sent by the select-partners view model that carry a
    /// SelectPartnerPageDataTransfer; anything else leaves the pending state unchanged.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) != typeof(ISelectPartnersPageViewModel))
            return;

        if (dataToReceive is not SelectPartnerPageDataTransfer result)
            return;
        // Marked as updated even for an empty selection; clearing _updatedPartners then makes the
        // next save remove every current partner, while a non-empty selection replaces the pending
        // list with the result's own list.
        _isPartnersUpdated = true;
        if (result.SelectedPartners.Any())
            _updatedPartners = result.SelectedPartners;
        else
            _updatedPartners.Clear();
    }
    #endregion
}
