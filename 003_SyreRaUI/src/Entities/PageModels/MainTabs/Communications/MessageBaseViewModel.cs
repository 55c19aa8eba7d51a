/*
 * A view model for composing a message, bid comment or comment and sending it, with optional image
 * attachments, @-mentions and client/partner visibility flags. InitializeVisibilitySettingsAsync
 * is meant to run first: it loads the mention candidates and the VisibilitySettings that the send
 * path and partner mentions later read. Images are attached from the camera, or from the gallery
 * through a one-shot event subscription. On send, bid threads go through a bid-specific service
 * call and every other type through UpdateComment. After a successful send, refresh signals go to
 * the related page models. ResetBaseModelAsync returns all shared state to its empty defaults.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Comments;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;
using SyreRa.UI.Entities.Constants;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

public class MessageBaseViewModel : NavigatingViewModel, IMessageBaseViewModel
{
	private bool _isSendingNewMessage;
	private CommentType _cType;
	private bool _isNewMessageVisibleToPartner;
	private bool _isNewMessageVisibleToClient;

	/// <summary>
	/// The description is formatted with a fixed 5, the same literal the gallery path uses as its
	/// cap.
	/// </summary>
	private readonly string _maxImageCountReachedErrorTitle = GetTranslation("MaxReachedErrorTitle");
	private readonly string _maxImageCountReachedErrorDescription = string.Format(GetTranslation("MaxReachedErrorDescription"), 5);
	private readonly IConnectivity _connectivity;

	private readonly ICommunicationService _communicationService;
	private readonly IMediaService _mediaService;
	private string _messageText;
	private string _mentionUserSearchText;
	private List<ImageItemDisplayModel> _images;
	private bool _isMentioningInProgress;
	private bool _sendToAllBidders;
	/// <summary>
	/// Subclasses share this list, so it is cleared in place and never replaced. Users are appended
	/// on each selection without a duplicate check, and the same list is sent with the comment or
	/// bid.
	/// </summary>
	protected readonly List<AssignableUser> _mentionedUsers;
	private List<AssignableUser> _initialMentionUsers;

	/// <summary>
	/// Posting is blocked only when the project is Complete and the type is ProjectMessage,
	/// AccountConversation, Bid or ScheduleTaskMessage. A Complete project with a General comment
	/// still allows posting.
	/// </summary>
	private bool ShouldDisabledPostComment => ProjectStatus == ProjectStatus.Complete && (CType is CommentType.ProjectMessage or CommentType.AccountConversation or CommentType.Bid || CType == CommentType.ScheduleTaskMessage);

	/// <summary>
	/// Starts with ThreadId 0 and CType General and wires each command to its private handler. It
	/// also creates empty image and mention collections so the later Count and Any calls find a
	/// list.
	/// </summary>
	public MessageBaseViewModel(ICommunicationService communicationService, IMediaService mediaService, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper, IConnectivity connectivity) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		ThreadId = 0;
		CType = CommentType.General;
		_connectivity = connectivity;
		_communicationService = communicationService;
		_mediaService = mediaService;
		AddImage = BaseCommand.FromTask(AddImageAsync);
		SendNewMessage = BaseCommand.FromTask(SendNewMessageAsync);
		RemoveImage = BaseCommand.FromTask<ImageItemDisplayModel>(RemoveImageAsync);
		Images = [];
		ToggleSendToAllBidders = BaseCommand.FromTask(ToggleSendToAllBiddersAsync);
		NavigateToVisibilityPage = BaseCommand.FromTask(NavigateToVisibilityPageAsync);
		MentionUsers = [];
		InitialMentionUsers = [];
		SearchMentionUsers = BaseCommand.FromTask<string?>(SearchMentionUsersAsync);
		ResetMentionUsers = BaseCommand.FromTask(ResetMentionUsersAsync);
		MentionUserSelected = BaseCommand.FromTask<SelectableItemDisplayModel>(MentionUserSelectedAsync);
		_mentionedUsers = [];
	}

	public ICommand AddImage { get; }
	public int ProjectId { get; set; }
	public int ThreadId { get; set; }
	public ProjectStatus ProjectStatus { get; set; }

	public ConversationVisibilitySettings? VisibilitySettings { get; set; }
	public CommentType CType
	{
		get => _cType;
		set => SetProperty(ref _cType, value);
	}
	public UserType CurrentUserType => UserData.CurrentUserType;

	public bool IsNewMessageVisibleToClient
	{
		get => _isNewMessageVisibleToClient;
		set => SetProperty(ref _isNewMessageVisibleToClient, value);
	}
	public bool IsNewMessageVisibleToPartner
	{
		get => _isNewMessageVisibleToPartner;
		set => SetProperty(ref _isNewMessageVisibleToPartner, value);
	}

	public bool IsSendingNewMessage
	{
		get => _isSendingNewMessage;
		set => SetProperty(ref _isSendingNewMessage, value);
	}
	/// <summary>
	/// The message is valid when there is non-blank text or at least one image, posting is not
	/// blocked and no send is running. For example, empty text with one image on an open project is
	/// valid. This property is computed, so each input setter, and the send path, raises its change
	/// notification by hand.
	/// </summary>
	public bool IsMessageValid => (!MessageText.IsBlank() || Images?.Any() == true)
	                              && !ShouldDisabledPostComment
	                              && !IsSendingNewMessage;

	public bool IsFromComposeNewMessagePage { get; set; }

	public string MessageText
	{
		get => _messageText;
		set
		{
			SetProperty(ref _messageText, value);
			OnPropertyChanged(nameof(IsMessageValid));
		}
	}
	public List<ImageItemDisplayModel> Images
	{
		get => _images;
		set
		{
			SetProperty(ref _images, value);
			OnPropertyChanged(nameof(IsMessageValid));
		}
	}

	public ICommand RemoveImage { get; }
	public ICommand SendNewMessage { get; }
	public bool SendToAllBidders
	{
		get => _sendToAllBidders;
		set => SetProperty(ref _sendToAllBidders, value);
	}
	public ICommand ToggleSendToAllBidders { get; }
	public ICommand NavigateToVisibilityPage { get; }
	public ObservableRangeCollection<SelectableItemDisplayModel> MentionUsers { get; set; }
	public ICommand SearchMentionUsers { get; }
	public ICommand ResetMentionUsers { get; }
	public ICommand MentionUserSelected { get; }
	/// <summary>
	/// Raises a change notification only when the value actually changes, compared by hand rather
	/// than through SetProperty.
	/// </summary>
	public bool IsMentioningInProgress
	{
		get => _isMentioningInProgress;
		set
		{
			if (_isMentioningInProgress == value) return;
			_isMentioningInProgress = value;
			OnPropertyChanged(nameof(IsMentioningInProgress));
		}
	}
	public int MentioningStartPosition { get; set; }

	public List<AssignableUser> InitialMentionUsers
	{
		get => _initialMentionUsers;
		set => SetProperty(ref _initialMentionUsers, value);
	}

	public async Task InitializeVisibilitySettingsAsync()
	{
		// A ProjectId of zero or below fails fast before any service call.
		if (ProjectId <= 0)
			throw new ArgumentNullException(nameof(ProjectId), "Project Id is required");

		var response = await _communicationService.GetConversationVisibilitySettings(ThreadId, 0, CType, ProjectId);

		// A null mention list from the response becomes empty. The list is then sorted by
		// CoConUserType and then by DisplayName to build the candidates that searches filter.
		InitialMentionUsers = response.ConversationMentionsList ?? [];
		InitialMentionUsers =
			InitialMentionUsers.OrderBy(x => x.CoConUserType)
				.ThenBy(y => y.DisplayName)
				.ToList();

		VisibilitySettings = new ConversationVisibilitySettings(response);

		// The client flag starts true for VisibleToClientAndPartner or VisibleToClientOnly. The
		// partner flag starts true only for VisibleToClientAndPartner.
		IsNewMessageVisibleToClient = VisibilitySettings.ClientConversationVisibilityType is
			ConversationVisibilityType.VisibleToClientAndPartner or
			ConversationVisibilityType.VisibleToClientOnly;
		IsNewMessageVisibleToPartner = VisibilitySettings.PartnerConversationVisibilityType is
			ConversationVisibilityType.VisibleToClientAndPartner;
	}

	/// <summary>
	/// Restores the defaults for text, images, visibility and mentions. VisibilitySettings becomes
	/// null, so InitializeVisibilitySettingsAsync must run again before a non-bid send or a partner
	/// mention.
	/// </summary>
	public async Task ResetBaseModelAsync()
	{
		MessageText = string.Empty;
		Images = new List<ImageItemDisplayModel>();

		// BlockExecutingAppearingCommand is raised before leaving for the camera, the gallery or
		// the visibility page, and is cleared here.
		BlockExecutingAppearingCommand = false;

		IsNewMessageVisibleToClient = false;
		IsNewMessageVisibleToPartner = false;

		VisibilitySettings = null;

		IsMentioningInProgress = false;
		InitialMentionUsers = [];
		_mentionUserSearchText = string.Empty;
		_mentionedUsers.Clear();
		await Task.CompletedTask;
	}

	protected override Task ClearModelData() => ResetBaseModelAsync();

	private async Task<UpdateCommentOperationResult> SendBidCommentAsync(List<FileAttachmentRequest> fileAttachments)
	{

		// The bid request id is resolved from the thread id before the bid comment is sent with
		// the same text, visibility flags, attachments and mentions as a normal comment.
		var bidIdResponse = await _communicationService.GetBidId(ThreadId);

		var bidRequestId = bidIdResponse.BidRequestId;

		var response = await _communicationService.UpdateBidComment(ProjectId, bidRequestId, MessageText, SendToAllBidders, ThreadId, IsNewMessageVisibleToClient, IsNewMessageVisibleToPartner, fileAttachments, _mentionedUsers);
		return response;
	}

	private async Task AddImageAsync()
	{
		// Stops at the constant limit before opening any picker and shows the max-count dialog
		// instead.
		if (Images.Count == PresentationConstants.MaximumMessageImageCount)
		{
			await DisplayMessage(_maxImageCountReachedErrorTitle, _maxImageCountReachedErrorDescription);
			return;
		}

		var pictureTitleTranslation = GetTranslation("Picture");
		var takePictureTranslation = GetTranslation("TakePicture");
		var choosePictureTranslation = GetTranslation("ChoosePicture");

		var result = await DisplayActionSheet(pictureTitleTranslation, takePictureTranslation, choosePictureTranslation);

		// Works on a copy and assigns a new list, because adding to the existing list in place
		// would not run the Images setter or refresh IsMessageValid.
		var newImages = new List<ImageItemDisplayModel>(Images);

		BlockExecutingAppearingCommand = true;

		if (result == takePictureTranslation)
		{
			var image = await _mediaService.TakePhotoAsync();
			// A cancelled or empty photo returns without changing Images.
			if (image.IsEmpty()) return;

			newImages.Add(new ImageItemDisplayModel { Image = image, Id = Guid.NewGuid() });
			Images = newImages.ToList();
		}
		else if (result == choosePictureTranslation)
		{
			// The handler removes itself when it runs, so each gallery pick adds exactly one
			// subscription.
			_mediaService.FinishedPickingImages += _mediaService_FinishedPickingImages;

			// Asks the gallery for only the remaining slots, for example 5 - 3 = 2 when three
			// images are already attached.
			await _mediaService.OpenGalleryAsync(5 - newImages.Count);
		}
	}

	/// <summary>
	/// Appends the picked byte arrays as new images, each with a fresh Guid. An empty pick leaves
	/// Images unchanged but still unsubscribes.
	/// </summary>
	private void _mediaService_FinishedPickingImages(object? sender, List<byte[]> e)
	{
		if (!e.IsEmpty())
		{
			// some wasteful actions like enumerating many times, needed because of an Android defect
			// related github issue: https://github.com/dotnet/maui/issues/10677
			var newList = new List<ImageItemDisplayModel>(Images);
			newList.AddRange(e.Select(i => new ImageItemDisplayModel { Image = i, Id = Guid.NewGuid() }));
			if (DeviceInfo.Platform == DevicePlatform.Android)
			{
				// On Android the merged list is cut back to five entries. For example, seven
				// entries give removedCount 2, RemoveRange(4, 2) removes indexes 4 and 5, and five
				// remain. The max-count dialog is started without awaiting because this handler is
				// synchronous.
				if (newList.Count > 5)
				{
					var removedCount = newList.Count - 5;
					if (newList.Count > 5)
					{
						newList.RemoveRange(4, removedCount);
						DisplayMessage(_maxImageCountReachedErrorTitle, _maxImageCountReachedErrorDescription).ConfigureAwait(false);
					}
				}
			}
			Images = newList.ToList();
		}
		_mediaService.FinishedPickingImages -= _mediaService_FinishedPickingImages;
	}

	private async Task RemoveImageAsync(ImageItemDisplayModel image)
	{
		// Images are matched by Id rather than by reference, so an unknown Id leaves the list
		// untouched.
		if (Images.All(i => i.Id != image.Id)) return;

		var existingList = new List<ImageItemDisplayModel>(Images);
		var existingImage = Images.FirstOrDefault(i => i.Id == image.Id);
		if (existingImage == null) return;
		existingList.Remove(existingImage);
		// Assigns a new collection so the setter re-evaluates IsMessageValid.
		Images = [.. existingList];
		await Task.CompletedTask;
	}

	private async Task SendNewMessageAsync()
	{
		var errorTitle = GetTranslation("Default_Error_Title");
		try
		{
			// The IsSendingNewMessage setter does not raise IsMessageValid, so it is raised
			// explicitly here to disable sending while the request runs.
			IsSendingNewMessage = true;
			OnPropertyChanged(nameof(IsMessageValid));
			// Each image becomes a png attachment named from the current tick count.
			var fileAttachments = Images.Select(item => new FileAttachmentRequest(
				fileName: $"{DateTime.Now.Ticks}.png",
				attachment: item.Image)).ToList();

			UpdateCommentOperationResult response;

			// Bid threads need the bid request id and use their own endpoint. Every other comment
			// type builds an UpdateCommentRequest.
			if (CType is CommentType.Bid)
			{
				response = await SendBidCommentAsync(fileAttachments);
			}
			else
			{
				var messageReplacedText = MessageText;

				var updateCommentRequest = new UpdateCommentRequest
				{
					AtMentionedUserList = _mentionedUsers,
					AssociationId = ThreadId,
					CommentType = CType,
					IsUrgent = false, // this attribute is not used for the moment
					ShareAllCommentsWithPartners = false, // has been deprecated
					ProjectId = ProjectId,
					CommentText = messageReplacedText ?? string.Empty,
					CommentDateTime = DateTime.Now,
					IsVisibleToClient = IsNewMessageVisibleToClient,
					IsVisibleToPartner = IsNewMessageVisibleToPartner,
					CommentContractorPartnerIdList = VisibilitySettings.ConversationPartners.Select(i => i.UserOId).ToArray(),
					FileAttachmentList = fileAttachments.ToArray()
				};

				response = await _communicationService.UpdateComment(updateCommentRequest);
			}

			// The sending flag is cleared before either outcome is shown, so a validation error
			// leaves the text and images in place for another try.
			IsSendingNewMessage = false;
			OnPropertyChanged(nameof(IsMessageValid));
			if (response.ValidationError)
			{
				await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
			}
			else
			{
				// Tells each conversation and communications list model to refresh. The two calls
				// that follow act only for ScheduleTask or PurchaseOrder types.
				NavigationHelper.SendDataToModel<IMessageBaseViewModel, IConversationThreadPageViewModel>(true);
				NavigationHelper.SendDataToModel<IMessageBaseViewModel, IConversationsPageViewModel>(true);
				NavigationHelper.SendDataToModel<IMessageBaseViewModel, ICommunicationsPageViewModel>(true);
				NavigationHelper.SendDataToModel<IMessageBaseViewModel, IBidConversationsPageViewModel>(true);
				SendRefreshSignalToScheduleTaskDetailsAsync();
				SendRefreshSignalToPurchaseOrderDetails();
				MessageText = string.Empty;
				_mentionedUsers.Clear();
				// If the attachments failed, the images are kept and an error is shown, while the
				// text and mentions are already cleared.
				if (response.FileAttachmentsHasError)
					await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
				else
					Images = [];

                // When sending from the compose page, the thread page is opened modally with the
                // same project and type.
                if (IsFromComposeNewMessagePage)
                {
                    var dataTransfer = new ConversationThreadPageDataTransfer
                    {
                        CType = CType,
                        ProjectId = ProjectId,
                        ThreadId = ProjectId,
                        ThreadName = "Messages"
                    };
                    await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
                }
            }
		}
		catch (Exception ex)
		{
			// Any failure resets the sending state and is logged. The user sees a
			// connection-specific message when offline and the generic one otherwise.
			IsSendingNewMessage = false;
			OnPropertyChanged(nameof(IsMessageValid));
			LogException(ex);
			if (!_connectivity.IsConnected)
				await DisplayMessage(errorTitle, GetTranslation("ConnectionFailure"), GetTranslation("MessageDialog_Close_Label"));
			else
				await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
		}
	}
	private async Task NavigateToVisibilityPageAsync()
	{
		// Passes the current flags and settings so the visibility page starts from this model's
		// state.
		var dataTransfer = new VisibilityPageDataTransfer
		{
			IsMessageVisibleToClient = IsNewMessageVisibleToClient,
			IsMessageVisibleToPartner = IsNewMessageVisibleToPartner,
			VisibilitySettings = VisibilitySettings,
			IsFromComposeNewMessagePage = IsFromComposeNewMessagePage
		};
		BlockExecutingAppearingCommand = true;
		await NavigationHelper.NavigateAsync<IVisibilityPageViewModel>(Navigation, dataTransfer);
	}
	private async Task ToggleSendToAllBiddersAsync()
	{
		SendToAllBidders = !SendToAllBidders;

		await Task.CompletedTask;
	}

	/// <summary>
	/// Acts only for ScheduleTask comments and signals the task details model under both the Tasks
	/// and the Schedule parent keys.
	/// </summary>
	protected void SendRefreshSignalToScheduleTaskDetailsAsync()
	{
		if (CType != CommentType.ScheduleTask) return;
		NavigationHelper.SendDataToModel<IMessageBaseViewModel, INewScheduleTaskDetailsPageViewModel>(true, ParentPageKey.Tasks);
		NavigationHelper.SendDataToModel<IMessageBaseViewModel, INewScheduleTaskDetailsPageViewModel>(true, ParentPageKey.Schedule);
	}

    /// <summary>
    /// Acts only for PurchaseOrder comments.
    /// </summary>
    protected void SendRefreshSignalToPurchaseOrderDetails()
    {
        if (CType != CommentType.PurchaseOrder) return;
        NavigationHelper.SendDataToModel<IMessageBaseViewModel, IPurchaseOrderDetailsPageViewModel>(true);
    }

	/// <summary>
	/// The text is stored so a later selection knows how many typed characters to replace. The
	/// filter is a case-insensitive substring match on DisplayName, so an empty string matches
	/// every candidate.
	/// </summary>
	private async Task SearchMentionUsersAsync(string? searchText)
	{
		_mentionUserSearchText = searchText;
		var searchResult = InitialMentionUsers.Where(i => i.DisplayName.Contains(searchText, StringComparison.OrdinalIgnoreCase)).ToList();
		// No match ends mentioning and leaves the previous MentionUsers contents as they were.
		if (!searchResult.Any())
		{
			IsMentioningInProgress = false;
			return;
		}
		MentionUsers.ReplaceRange(searchResult.Select(i => i.GetSelectableUserDisplayModel()));
		await Task.CompletedTask;
	}

	/// <summary>
	/// Refills the suggestions with every candidate, undoing any search filter.
	/// </summary>
	private async Task ResetMentionUsersAsync()
	{
		MentionUsers.ReplaceRange(InitialMentionUsers.Select(i => i.GetSelectableUserDisplayModel()));
		await Task.CompletedTask;
	}
	private async Task MentionUserSelectedAsync(SelectableItemDisplayModel user)
	{
		// First throws if no candidate's UserOId equals the selected TypeId, so selections must
		// come from lists built from InitialMentionUsers.
		var userAdded = InitialMentionUsers.First(x => x.UserOId == user.TypeId);
		_mentionedUsers.Add(userAdded);

		switch (userAdded.CoConUserType)
		{
			// Mentioning a client forces the message to be visible to clients.
			case UserType.Client:
			{
				if (!IsNewMessageVisibleToClient)
				{
					IsNewMessageVisibleToClient = true;
				}

				break;
			}
			// Mentioning a partner adds them to ConversationPartners when no existing UserOId
			// equals their AssigneeOId, and forces partner visibility, so the send path includes
			// their id.
			case UserType.Partner:
			{
				if (VisibilitySettings.ConversationPartners.All(x => x.UserOId != userAdded.AssigneeOId))
				{
					VisibilitySettings.ConversationPartners.Add(new UserInfo(userAdded));
				}

				if (!IsNewMessageVisibleToPartner)
				{
					IsNewMessageVisibleToPartner = true;
				}

				break;
			}
		}

		// Replaces the typed mention fragment with the chosen user's Description and a trailing
		// space. For example, a start position of 4 and typed "jo" pass 5, "Description ", 2, and
		// a null search text passes a length of 0.
		MessageText = MessageText.GetReplacedString(MentioningStartPosition + 1, user?.Description + " ",
			_mentionUserSearchText?.Length ?? 0);
		IsMentioningInProgress = false;
		_mentionUserSearchText = string.Empty;
		await Task.CompletedTask;
	}
}
