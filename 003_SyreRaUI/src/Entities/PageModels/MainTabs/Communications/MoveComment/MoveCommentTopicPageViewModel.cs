/*
 * Offers the destinations a comment can be moved to. Navigation delivers a
 * MoveCommentPageDataTransfer, and Load builds the menu from the comment it carries. Choosing the
 * dashboard entry moves the comment straight into the project's messages through the communication
 * service and then pops back to the conversation thread page. Any other entry forwards the
 * transfer data to the selectable-items page model and navigates there with the project id and the
 * chosen type. TransferredData has to be set before Load or a selection, because both read it
 * without a null check.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.MoveComment;

public class MoveCommentTopicPageViewModel :
    NavigatingViewModel, IMoveCommentTopicPageViewModel
{
    #region Private Properties

    ICommunicationService _communicationService;

    IConnectivity _connectivityService;

    /// <summary>
    /// Set only through TransferredData; read by GetMenuItems and by both navigation paths.
    /// </summary>
    MoveCommentPageDataTransfer _transferredData;

    #endregion Private Properties

    #region ViewModel Methods

    public MoveCommentTopicPageViewModel(
        ICommunicationService communicationService,
        IConnectivity connectivityService,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper
    ) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _communicationService = communicationService;
        _connectivityService = connectivityService;

        MenuItems = [];

        Load = BaseCommand.FromTask(LoadDataAsync);
        // Retry runs the same method as Load, since building the menu needs no service call.
        Retry = BaseCommand.FromTask(LoadDataAsync);

        NavigateToMoreConversations = BaseCommand.FromTask<object>(async (s) => await NavigateToMoreConversationsAsync(s));
    }

    protected override Task ClearModelData()
    {
        // Only the menu is cleared; the transfer data stays until a new one is set.
        MenuItems.Clear();
        return Task.CompletedTask;
    }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored, so the previous transfer data is kept.
            if (value is MoveCommentPageDataTransfer transferredData)
            {
                _transferredData = transferredData;
            }
        }
    }

    #endregion ViewModel Methods

    #region Public Properties

    public ObservableRangeCollection<ItemType> MenuItems { get; set; }

    public ICommand NavigateToMoreConversations { get; }

    #endregion

    #region Public Methods

    async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;

        // ReplaceRange swaps the whole menu in a single collection update.
        MenuItems.ReplaceRange(GetMenuItems());

        LoadCompleted = true;
        IsBusy = false;

        await Task.CompletedTask;
    }

    async Task NavigateToMoreConversationsAsync(object type)
    {
        // A command parameter that is not an ItemType does nothing.
        if (type is not ItemType pageType) return;

        // The dashboard entry moves the comment immediately instead of opening a list of target
        // items.
        if (pageType == ItemType.CEODasboard)
        {
            await NavigateToConversationThreadAsync();
        }
        else
        {
            // Two channels are used: the original move data is sent to the receiving model, and a
            // separate transfer object carrying the project id and the chosen type is passed as
            // the navigation parameter.
            NavigationHelper.SendDataToModel<IMoveCommentTopicPageViewModel, ICommunicationSelectableItemsPageViewModel>(_transferredData);
            var selected = new ConversationsPageDataTransfer
            {
                ProjectId = _transferredData.ProjectId,
                SelectedType = pageType
            };

            await NavigationHelper.NavigateAsync<ICommunicationSelectableItemsPageViewModel>(Navigation, selected);
        }
    }

    async Task NavigateToConversationThreadAsync()
    {
        // The title is read up front so the catch block can use it.
        var title = GetTranslation("Default_Error_Title");
        IsBusy = true;

        var comment = _transferredData.Comment;

        try
        {
            // The item type comes from the comment's type id through ToItemType, and the project
            // id fills both positions after the comment's OId, with New as the target type.
            var result = await _communicationService.MoveCommentToMessages(comment.CommentFK,
                                                                 comment.CommentTypeId.ToItemType(),
                                                                 comment.IsVisibleToClient,
                                                                 comment.IsVisibleToPartner,
                                                                 MessageEntityType.Message,
                                                                 comment.CommentOId,
                                                                 _transferredData.ProjectId,
                                                                 _transferredData.ProjectId,
                                                                 MoveMessageTargetType.New);

            // On success, the thread page model receives a Message-type transfer named "Messages"
            // keyed on the project id, and navigation pops back to that existing page instead of
            // pushing a new one.
            if (!result.ValidationError)
            {
                var dataTransfer = new ConversationThreadPageDataTransfer
                {
                    CType = CommentType.Message,
                    ProjectId = _transferredData.ProjectId,
                    ThreadId = _transferredData.ProjectId,
                    ThreadName = "Messages"
                };

                NavigationHelper.SendDataToModel<IMoveCommentTopicPageViewModel, IConversationThreadPageViewModel>(dataTransfer);

                await NavigationHelper.PopToAsync<IConversationThreadPageViewModel>(Navigation, false);
                return;
            }

            // A validation error throws nothing and is reported with the generic error dialog.
            var dialogTitle = GetTranslation("Default_Error_Title");
            var dialogDetails = GetTranslation("Default_Error_Body");
            await DisplayMessage(dialogTitle, dialogDetails);

        }
        catch (Exception ex)
        {
            LogException(ex);
            string? dialogDetails = default;
            string? dialogBoxText = null;
            // When offline, the dialog shows the connection-failure text with a close label;
            // otherwise it shows the generic body and passes null as the button text.
            if (!_connectivityService.IsConnected)
            {
                dialogDetails = GetTranslation("ConnectionFailure");
                dialogBoxText = GetTranslation("MessageDialog_Close_Label");
            }
            else
            {
                dialogDetails = GetTranslation("Default_Error_Body");
            }

            await DisplayMessage(title, dialogDetails, dialogBoxText);

        }
        finally
        {
            // Runs on every path, including the early return after a successful pop, so the busy
            // flag is always reset.
            IsBusy = false;
        }
    }

    #endregion Public Methods

    #region Helper Methods

    /// <summary>
    /// The dashboard entry is offered only for comments that are not already messages, and the
    /// schedule only for users of the CeSyreRa type.
    /// </summary>
    IEnumerable<ItemType> GetMenuItems()
    {
        // Example: a comment that is not a Message, from a CeSyreRa user, gives CEODasboard,
        // ActionItems, DailyLog, PunchList, Tasks and Schedule; a Message from any other user type
        // gives only the four middle entries.
        var list = new List<ItemType>();

        if (_transferredData.Comment.CommentTypeId != CommentType.Message)
            list.Add(ItemType.CEODasboard);

        list.AddRange(new List<ItemType> { ItemType.ActionItems, ItemType.DailyLog, ItemType.PunchList, ItemType.Tasks });

        if (_transferredData.Comment.UserInfoData.CoConUserType == UserType.CeSyreRa)
            list.Add(ItemType.Schedule);

        return list;
    }

    #endregion Helper Methods

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
