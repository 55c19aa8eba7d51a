/*
 * Backs a page that shows one conversation thread and lets the user reply to it. A thread context
 * arrives through TransferredData or the move-comment result. The load commands then fetch the
 * thread from the communication service, group its comments by day and flatten them into
 * ConversationItems, with a DateHeaderRow before each day. A reply appears at once as a pending
 * row with a negative id. Each later fetch swaps that row for the server's matching comment.
 * Results from pages opened from here come back through ReceiveData. The notification toolbar item
 * reads and writes a per-thread setting through the settings service.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

public class ConversationThreadPageViewModel : MessageBaseViewModel, IConversationThreadPageViewModel
{
    private string                                             _pageTitle;
    /// <summary>
    /// The thread now shown. Load and the pending refresh read its CType and ThreadId. It is null
    /// until the first handover and again after ClearModelData, so a load needs a handover first.
    /// </summary>
    private ConversationThreadPageDataTransfer                 _transferred;
    private bool                                               _isNotificationToolbarItemEnabled;
    private bool                                               _isNotificationToolbarItemVisible;
    private bool                                               _isShimmerVisible;
    private bool                                               _isLoadingOlder;
    /// <summary>
    /// Fetched during the load and passed back to both the get and the update call, so the toggle
    /// relies on a load having run first.
    /// </summary>
    private DevicePushNotificationSettingsResult               _pushNotificationSettings;
    private readonly ICommunicationService                     _communicationService;
    private readonly IPreferencesHelper                        _preferencesHelper;
    private readonly ISettingsService                          _settingsService;
    private readonly IConnectivity                             _connectivity;
    /// <summary>
    /// Five placeholder items (0 to 4), bound while the shimmer stands in for the rows.
    /// </summary>
    public           IEnumerable<int>                          ShimmerCount { get; } = Enumerable.Range(0, 5);

    public ConversationThreadPageViewModel(
        IShareFileService      shareFileService,
        ICommunicationService  communicationService,
        IPreferencesHelper     preferencesHelper,
        IMediaService          mediaService,
        IFileDownloadService   fileDownloadService,
        IAnalyticsService      analyticsService,
        IMessageDialogService  dialogService,
        IUserDataHelper        userDataHelper,
        INavigationHelper      navigationHelper,
        IConnectivity          connectivity,
        ISettingsService       settingsService) :
        base(
             communicationService,
             mediaService,
             analyticsService,
             dialogService,
             userDataHelper,
             navigationHelper,
             connectivity)
    {
        _communicationService = communicationService;
        _preferencesHelper    = preferencesHelper;
        _connectivity         = connectivity;
        _settingsService      = settingsService;

        // The collection is created here, before any command can run, so the Clear, Add and index
        // calls in this class have one to work on.
        ConversationItems = [];

        // Load and Retry share one path, so a retry from the error screen also honours the
        // appearing block and reloads every section.
        Load                         = BaseCommand.FromTask(async () => await LoadDataAsync());
        Retry                        = BaseCommand.FromTask(async () => await LoadDataAsync());
        ResetUI                      = BaseCommand.FromTask(async () => await ResetUIAsync());
        // The download and share services are not kept in fields. The lambda captures them for the
        // base handler, with the tapped index and the comment's attachment list.
        CommentAttachmentSelected    = BaseCommand.FromTask<(int, List<FileAttachment>)>(async x => await HandleFileAttachmentInteractionAsync(x, fileDownloadService, shareFileService));
        NavigateToCommentVisibility  = BaseCommand.FromTask<Comment>(async c => await NavigateToCommentVisibilityAsync(c));
        ToggleNotification           = BaseCommand.FromTask(async () => await ToggleNotificationAsync());
        BackButtonCommand            = BaseCommand.FromTask(async () => await BackButtonAsync());
        // This command stands over the base class's send command. It adds the local pending row
        // first and then runs base.SendNewMessage.
        SendNewMessage               = BaseCommand.FromTask(SendNewMessageAction);
    }

    // MVVM properties
    public ICommand SendNewMessage { get; }
    public override object TransferredData
    {
        set
        {
            // Other payload types are ignored, and the current thread stays as it is.
            if (value is not ConversationThreadPageDataTransfer transferred)
                return;

            // A thread handed over starts from the reset the page makes when left, which a
            // picker's appearing block (no appearing follows a picker) skipped, keeping the last
            // thread's rows for this one.
            ResetUI.Execute(null);
            _transferred                   = transferred;
            ProjectId                      = _transferred.ProjectId;
            CType                          = _transferred.CType;
            ThreadId                       = _transferred.ThreadId;
            PageTitle                      = transferred.ThreadName;
            ProjectStatus                  = transferred.ProjectStatus;
            // A thread opened from here is an existing one, not one started on the compose page.
            IsFromComposeNewMessagePage    = false;
        }
    }
    /// <summary>
    /// Unlike ResetUIAsync, this also drops the thread context, so nothing can load until a new
    /// thread is handed over.
    /// </summary>
    protected override Task ClearModelData()
    {
        ConversationItems.Clear();
        _transferred             = null;
        PageTitle                = string.Empty;
        SendToAllBidders         = false;

        return ResetBaseModelAsync();
    }
    /// <summary>
    /// A flat mix of DateHeaderRow and Comment rows in date order. Pending rows are appended at the
    /// end.
    /// </summary>
    public ObservableRangeCollection<CommentItem> ConversationItems    { get; set; }
    public bool                                   IsNotificationToolbarItemEnabled
    {
        get => _isNotificationToolbarItemEnabled;
        set => SetProperty(ref _isNotificationToolbarItemEnabled, value);
    }
    public bool                                   IsNotificationToolbarItemVisible
    {
        get => _isNotificationToolbarItemVisible;
        set => SetProperty(ref _isNotificationToolbarItemVisible, value);
    }
    public string                                 PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }
    public bool IsShimmerVisible     { get => _isShimmerVisible;         set => SetProperty(ref _isShimmerVisible,  value); }
    public bool IsLoadingOlder       { get => _isLoadingOlder;           set => SetProperty(ref _isLoadingOlder,    value); }
    public ICommand ResetUI                     { get; }
    public ICommand CommentAttachmentSelected   { get; }
    public ICommand NavigateToCommentVisibility { get; }
    public ICommand ToggleNotification          { get; }
    public ICommand BackButtonCommand           { get; }
    /// <summary>
    /// BlockExecutingAppearingCommand works as a one-shot flag. NavigateToCommentVisibilityAsync
    /// sets it before leaving, so the appearing that follows the return skips this reload once and
    /// clears the flag.
    /// </summary>
    private async Task LoadDataAsync()
    {
        if (BlockExecutingAppearingCommand)
        {
            BlockExecutingAppearingCommand = false;
            return;
        }

        IsBusy     = true;
        IsShimmerVisible = true;

        try
        {
            // Page title
            PageTitle = _transferred?.ThreadName ?? string.Empty;

            // Section visibility settings
            await InitializeVisibilitySettingsAsync();

            // Section for 'View'
            await LoadConversationThreadFromServiceAsync();

            // Section for 'Update'
            await LoadNotificationsSettingsAsync();

            // Besides the messenger message sent in the notification step, the toolbar refresh is
            // also announced on MessagingCenter, under this string key, for listeners subscribed
            // there.
            MessagingCenter.Instance.Send(this, "UpdateConversationThreadPageToolbarItems");

            // Reached only when visibility, thread and notification loading all finished without
            // throwing.
            ShowErrorScreen = false;
        }
        catch (Exception exception)
        {
            ErrorHappened(exception);
        }
        finally
        {
            // The finally block runs after the catch, so the scroll message is sent only when
            // ErrorHappened has not left the error screen showing.
            IsBusy           = false;
            LoadCompleted    = true;
            IsShimmerVisible = false;

            if (!ShowErrorScreen)
                WeakReferenceMessenger.Default.Send(new ScrollToBottomMessage());
        }
    }
    /// <summary>
    /// The source is chosen by the context's CType, which the setter and the move-comment result
    /// keep equal to the CType property. GroupBy keeps each day's comments in fetch order;
    /// BuildConversationItems then sorts the days.
    /// </summary>
    private async Task LoadConversationThreadFromServiceAsync()
    {
        var finalComments = new List<Comment>();

        // Fetch from remote only (no local persistence for comments)
        if (_transferred.CType == CommentType.Question)
        {
            finalComments.AddRange(await LoadQuestionAndAnswerThreadAsync());
        }
        else
        {
            finalComments.AddRange(await LoadCommentThreadAsync());
        }

        // Group comments by calendar date
        var groupedComments = finalComments
                              .GroupBy(i => i.CommentDateTime.Date)
                              .Select(i => new Grouping<DateTime, Comment>(i.Key, i));

        // This runs before the pending check. A confirmed send therefore turns its row into the
        // server comment, and the rebuild can go ahead. While any row is still pending, the
        // rebuild is skipped, so the optimistic row is not mixed with rows from the fetch.
        ReplacePendingMessageIfNeeded(finalComments);
        // 🔒 Preserve local pending Comments
        
        if(!ConversationItems.OfType<Comment>().Any(c => c.IsPending))            
            BuildConversationItems(groupedComments);
        // Update shimmer visibility
        IsShimmerVisible = !ConversationItems.Any() && IsBusy;
    }
    /// <summary>
    /// Only the first pending row with a negative id is resolved on each call. Those ids come only
    /// from AddLocalPendingMessage. The row is replaced in place, so the date headers around it
    /// stay where they are.
    /// </summary>
    private void ReplacePendingMessageIfNeeded(List<Comment> serverComments)
    {
        var pending = ConversationItems
                      .OfType<Comment>()
                      .FirstOrDefault(c => c is { IsPending: true, CommentOId: < 0 });

        if (pending is null)
            return;

        // A server comment matches when its text, its attachment count and its mention user ids
        // (in order) equal the pending row's. Among matches, the one nearest in time wins. For
        // example, with a pending row at 10:00:05 and matching comments at 09:00:00 and 10:00:07,
        // the gaps are 3605 s and 2 s, so the 10:00:07 one is chosen.
        var confirmed = serverComments
                        .Where(c =>
            c.CommentText == pending.CommentText &&
            c.FileAttachmentList.Count == pending.FileAttachmentList.Count &&
            c.MentionList.Select(m => m.UserId)
             .SequenceEqual(pending.MentionList.Select(m => m.UserId)))
                        .OrderBy(c => Math.Abs((c.CommentDateTime - pending.CommentDateTime).TotalSeconds))
                        .FirstOrDefault();

        // The send has not reached the server yet, so the row stays pending until a later fetch.
        if (confirmed is null)
            return;

        var index = ConversationItems.IndexOf(pending);
        if (index >= 0)
        {
            // The flag is cleared on the server object before it goes in, so later pending
            // searches skip it.
            confirmed.IsPending       = false;
            ConversationItems[index]  = confirmed;
        }
    }
    /// <summary>
    /// The question row always comes first. The answer row follows only when AnswerText differs
    /// from string.Empty, and then the follow-up comments come in date order. If the answer falls
    /// on a later day than some comments, the grouping still files it under its own day.
    /// </summary>
    private async Task<List<Comment>> LoadQuestionAndAnswerThreadAsync()
    {
        var comments = new List<Comment>();
        var result   = await _communicationService.GetQuestionAndAnswerThread(_transferred.ThreadId);

        comments.Add(new Comment(result,           true) { IsCommentByCurrentUser = result.QuestionUserInfo.UserOId == UserData?.UserId });

        if (result.AnswerText != string.Empty)
            comments.Add(new Comment(result, false)  { IsCommentByCurrentUser = result.AnswerUserInfo.UserOId   == UserData?.UserId });

        comments.AddRange(result.CommentMobileList
                                .OrderBy(item => item.CommentDateTime)
                                .Select(item => new Comment(item)        { IsCommentByCurrentUser = item.UserInfoData.UserOId == UserData?.UserId }));

        return comments;
    }
    /// <summary>
    /// The server's list is sorted by date here. UserInfoData is read with ?., so a comment without
    /// user info is not marked as the current user's.
    /// </summary>
    private async Task<List<Comment>> LoadCommentThreadAsync()
    {
        var comments = new List<Comment>();
        var result   = await _communicationService.GetConversationThread(_transferred.ThreadId, _transferred.CType);

        comments.AddRange(result
                          .OrderBy(i => i.CommentDateTime)
                          .Select(i => new Comment(i) { IsCommentByCurrentUser = i.UserInfoData?.UserOId == UserData?.UserId }));

        return comments;
    }
    private async Task LoadNotificationsSettingsAsync()
    {
        _pushNotificationSettings      = await _settingsService.GetPushNotificationSettings();
        // The item shows only when this device has a registered push token and the settings were
        // fetched.
        IsNotificationToolbarItemVisible = _preferencesHelper.RegisteredMobileDevice.HasDeviceToken && _pushNotificationSettings != null;

        var response = await _settingsService.GetConversationNotification(_pushNotificationSettings, CType.ToNotificationAssociationType(), ThreadId);

        // Only None, which the toggle saves when turned off, counts as disabled, so notifications
        // default to on until a thread-specific choice exists.
        IsNotificationToolbarItemEnabled = !response.NotificationTriggerTypeList.Contains(NotificationTriggerType.None);

        WeakReferenceMessenger.Default.Send(new UpdateConversationThreadPageToolbarItemsMessage());
    }
    /// <summary>
    /// The flag is flipped first, so the toolbar reflects the choice at once. The new value is what
    /// gets saved, and a false reply from the service flips it back before the error shows.
    /// </summary>
    private async Task ToggleNotificationAsync()
    {
        var    errorTitle = GetTranslation("Default_Error_Title");

        IsNotificationToolbarItemEnabled = !IsNotificationToolbarItemEnabled;
        try
        {
            var response = await _settingsService.UpdateConversationNotification(_pushNotificationSettings, CType.ToNotificationAssociationType(), ThreadId, ProjectId, IsNotificationToolbarItemEnabled);
            if (response)
            {
                MessagingCenter.Instance.Send(this, "UpdateConversationThreadPageToolbarItems");
            }
            else
            {
                IsNotificationToolbarItemEnabled = !IsNotificationToolbarItemEnabled;
                await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
            }
        }
        catch (Exception exception)
        {
            LogException(exception);
            if (!_connectivity.IsConnected)
            {
                await DisplayMessage(errorTitle, GetTranslation("ConnectionFailure"), GetTranslation("MessageDialog_Close_Label"));
            }
            else
            {
                await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
            }
        }
        finally
        {
            // Sent on every path, so the toolbar redraws with whatever value the flag ends up
            // holding.
            WeakReferenceMessenger.Default.Send(new UpdateConversationThreadPageToolbarItemsMessage());
        }
    }
    private async Task BackButtonAsync()
    {
        // A typed draft or any picked image counts as unsaved work. With neither, the page pops
        // without asking.
        if (!string.IsNullOrEmpty(MessageText) || Images.Any())
        {
            var result = await ConfirmAsync(GetTranslation("UnsavedChanges"), GetTranslation("UnsavedChangesText"), "Continue", "Leave");

            // The page pops only when the dialog answers false. A true answer keeps the draft on
            // the page.
            if (!result)
                await Navigation.PopAsync();
        }
        else
        {
            await Navigation.PopAsync();
        }
    }
    private Task SendNewMessageAction()
    {
        // The unfocus message goes out first. Then the pending row is built from MessageText,
        // Images and the mentions as typed, before the base command runs.
        WeakReferenceMessenger.Default.Send(new UnfocusMessage());
      
        AddLocalPendingMessage();
        if (base.SendNewMessage.CanExecute(null))
            base.SendNewMessage.Execute(null);

        // The base command is executed, not awaited, so this wrapper completes at once.
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// This builds the optimistic row the user sees while the send is in flight, in the same shape
    /// ReplacePendingMessageIfNeeded later compares against server comments.
    /// </summary>
    private void AddLocalPendingMessage()
    {
        // A blank draft with no images adds nothing. The base command's CanExecute then decides
        // whether a send happens at all.
        if (string.IsNullOrWhiteSpace(MessageText) && !Images.Any())
            return;

        var today = DateTime.Now.Date;
        var hasToday = ConversationItems
                       .OfType<DateHeaderRow>()
                       .Any(d => d.CommentDateTime.Date == today);

        // A header for today is added only if no existing header has today's date, so a second
        // message on the same day joins the same group.
        if (!hasToday)
        {
            ConversationItems.Add(new DateHeaderRow
            {
                CommentDateTime = today
            });
        }

        // Random.Next(1, int.MaxValue) yields 1 to int.MaxValue − 1. Negated, the id always falls
        // below zero, which is how the replace step tells local rows apart from server ones.
        var newComment = new Comment
        {
            CommentText = MessageText ?? string.Empty,
            CommentDateTime = DateTime.Now,
            IsCommentByCurrentUser = true,
            CommentOId = -new Random().Next(1, int.MaxValue),
            IsPending = true,
            IsVisibleToClient  = IsNewMessageVisibleToClient,
            IsVisibleToPartner = IsNewMessageVisibleToPartner,
            UserInfoData = new UserInfo
            {
                DisplayName = "You",
                HasProfilePic = false,
                UserOId = UserData?.UserId ?? 0
            },
            MentionList = _mentionedUsers.Select(mu => new CommentMention
            {
                UserId = mu.UserOId,
                UserDisplayName = mu.DisplayName
            }).ToList(),
            FileAttachmentList = Images?.Select(img => new FileAttachment
            {
                LoadFromByteArray = true,
                DataArray = img.Image,
                IsPhoto = true
            }).ToList() ?? [],
            IsQuestion = CType == CommentType.Question
        };
        
        // Pending rows go at the end of the list. The next full rebuild is skipped while this one
        // stays pending.
        ConversationItems.Add(newComment);
        
        WeakReferenceMessenger.Default.Send(new LocalPendingCommentMessage());
        
        // Raised so that IsMessageValid, and anything bound to it, is read again.
        OnPropertyChanged(nameof(IsMessageValid));
    }
    
    /// <summary>
    /// The flat list has a header and then that day's comments for each day, with the days in
    /// ascending order. The existing collection is updated in place rather than replaced, so the
    /// bound list view keeps its rows.
    /// </summary>
    private void BuildConversationItems(IEnumerable<Grouping<DateTime, Comment>> groupedComments)
    {
        var flatList = new List<CommentItem>();

        foreach (var group in groupedComments.OrderBy(g => g.Key))
        {
            flatList.Add(new DateHeaderRow { CommentDateTime = group.Key });
            flatList.AddRange(group);
        }

        if (ConversationItems.Count == 0)
        {
            // First load — just assign the whole new list
            ConversationItems.ReplaceRange(flatList);
            OnPropertyChanged(nameof(ConversationItems));
        }
        else
        {
            // When the new list is longer, only the tail is appended and the existing indices are
            // not compared. For example, with 6 old rows and 8 new ones, rows 6 and 7 are added.
            // Otherwise rows at indices below newCount are compared with Equals and swapped where
            // they differ.
            var oldCount = ConversationItems.Count;
            var newCount = flatList.Count;

            if (newCount > oldCount)
            {
                // New comments were added → append them
                for (var i = oldCount; i < newCount; i++)
                    ConversationItems.Add(flatList[i]);
            }
            else
            {
                // Update only changed items
                for (var i = 0; i < newCount; i++)
                {
                    if (!Equals(ConversationItems[i], flatList[i]))
                        ConversationItems[i] = flatList[i];
                }
            }

            // Notify UI that the collection hasn't been replaced but updated
            OnPropertyChanged(nameof(ConversationItems));
        }
    }
    /// <summary>
    /// Run when a thread is handed over. It clears rows, title and the notification item but keeps
    /// _transferred, which the setter replaces right after.
    /// </summary>
    private async Task ResetUIAsync()
    {
        await ResetBaseModelAsync();
        ConversationItems?.Clear();
        IsNotificationToolbarItemVisible = false;
        SendToAllBidders                 = false;
        PageTitle                        = string.Empty;
    }
    private async Task NavigateToCommentVisibilityAsync(Comment selectedComment)
    {
        // Taps are ignored while a load is running.
        if (base.IsBusy)
            return;

        // This suppresses the one reload that would follow the return. Any refresh comes instead
        // through ReceiveData with a bool from the visibility page.
        BlockExecutingAppearingCommand = true;

        // For bid threads the thread id doubles as the bidder id.
        var dataTransfer = new CommentVisibilityPageDataTransfer
        {
            Comment   = selectedComment,
            ProjectId = ProjectId,
            IsBid     = CType == CommentType.Bid,
            BidderId  = ThreadId
        };

        await NavigationHelper.NavigateAsync<ICommentVisibilityPageViewModel>(Navigation, dataTransfer);
    }
    /// <summary>
    /// This is async void, so exceptions thrown here are not returned to the caller; the refreshes
    /// catch their own. Every return path runs the two refresh signals first.
    /// </summary>
    async  void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
    {
        SendRefreshSignalToScheduleTaskDetailsAsync();
        SendRefreshSignalToPurchaseOrderDetails();
        
        // The branch is chosen by T, the interface of the page sending the result. Every branch
        // returns, so at most one applies per call.
        if (typeof(T) == typeof(IMessageBaseViewModel))
        {
            if (dataToReceive is bool refreshRequiredFromMessage)
            {
                if (!refreshRequiredFromMessage)
                    return;
                // After a send completes, only the pending row is resolved, so the rest of the
                // list is not rebuilt. The message is sent: a failed refresh leaves its row as it is.
                try
                {
                    await RefreshOnlyPendingMessageAsync();
                }
                catch (Exception exception)
                {
                    LogException(exception);
                }
            }
            return;
        }
        if (typeof(T) == typeof(ICommentVisibilityPageViewModel))
        {
            if (dataToReceive is bool refreshRequiredFromVisibility)
            {
                if (!refreshRequiredFromVisibility)
                    return;
                // The rows are built again from the server, with the comment's new visibility.
                ConversationItems.Clear();
                // ConfigureAwait(false) lets the method continue off the UI thread. A failed load
                // shows the error screen, whose Retry loads the thread again.
                try
                {
                    await LoadConversationThreadFromServiceAsync().ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    ErrorHappened(exception);
                }
            }
            return;
        }
        if (typeof(T) == typeof(IVisibilityPageViewModel))
        {
            if (dataToReceive is not VisibilityPageDataTransfer data)
                return;

            // These become the visibility of the next message and are copied onto its pending row.
            IsNewMessageVisibleToClient  = data.IsMessageVisibleToClient;
            IsNewMessageVisibleToPartner = data.IsMessageVisibleToPartner;

            return;
        }

        if (typeof(T) == typeof(ISelectPartnersPageViewModel))
        {
            // The compose page's visibility sends here too, while no thread has loaded settings.
            if (dataToReceive is not SelectPartnerPageDataTransfer partnerData || VisibilitySettings is null)
                return;

            VisibilitySettings.ConversationPartners = partnerData.SelectedPartners;

            return;
        }

        if (typeof(T) == typeof(IMoveCommentTopicPageViewModel))
        {
            if (dataToReceive is not ConversationThreadPageDataTransfer dataTransfer)
                return;

            // A moved comment brings a new thread context. Clearing the block lets the next
            // appearance reload from it, with the new thread's rows only; a post goes to it.
            _transferred = dataTransfer;
            // Only the context, type and thread id change here. ProjectId and PageTitle keep their
            // values.
            CType = dataTransfer.CType;
            ThreadId = dataTransfer.ThreadId;
            ConversationItems.Clear();

            BlockExecutingAppearingCommand = false;
            return;
        }
    }
    /// <summary>
    /// This is the same fetch as a full load, but without busy flags, shimmer, grouping or rebuild.
    /// Only the pending row can change.
    /// </summary>
    private async Task RefreshOnlyPendingMessageAsync()
    {
        // A message sent from the compose page signals this model before it shows any thread.
        if (_transferred is null)
            return;

        var finalComments = new List<Comment>();

        // Fetch from remote only (no local persistence for comments)
        if (_transferred.CType == CommentType.Question)
        {
            finalComments.AddRange(await LoadQuestionAndAnswerThreadAsync());
        }
        else
        {
            finalComments.AddRange(await LoadCommentThreadAsync());
        }
        ReplacePendingMessageIfNeeded(finalComments);
    }
    /// <summary>
    /// Maps the interface's flag onto the base IsBusy, so navigation code sees the same flag that
    /// NavigateToCommentVisibilityAsync checks.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
