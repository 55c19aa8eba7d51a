/*
 * Wraps the Communication controller: each public method fills a request from the HTTP helper's
 * base request and posts it to Communication/ plus an action name. Three private builders keep the
 * shared fields in one place. SendThreadRequest sends thread lookups, GetVisibilityRequest
 * prepares visibility requests that callers finish with their own flag, and GetMoveRequest
 * prepares move requests that callers finish with a target. Calls that carry files, plain comments
 * and bid comments, go through the helper's maximum-timeout send, and the rest use the normal
 * send.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Comments;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Bids;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.SettingsNotification;

namespace SyreRa.Core.Services;

/// <summary>
/// Conversations of a project: lists, threads, posting, moving comments and who sees them.
/// </summary>
public class CommunicationService(IHttpHelper httpHelper) : ServiceBase, ICommunicationService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "Communication";

    /// <summary>
    /// Sends just the project id, with no paging or filter fields set.
    /// </summary>
    public async Task<List<ProjectConversation>> GetProjectConversationList(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<List<ProjectConversation>, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetProjectConversationList)}");
    }

    /// <summary>
    /// The search text is passed as given, with no trimming or empty check here.
    /// </summary>
    public async Task<List<ConversationSearchResult>> SearchConversations(int projectId, string searchText)
    {
        var request = _httpHelper.GetBaseRequest<ConversationSearchRequest>();
        request.ProjectId = projectId;
        request.SearchText = searchText;
        return await _httpHelper.SendRequest<List<ConversationSearchResult>, ConversationSearchRequest>(request, $"{ControllerName}/{nameof(SearchConversations)}");
    }

    /// <summary>
    /// Keyed by bid id rather than project id, through its own request type.
    /// </summary>
    public async Task<List<BidBidderConversation>> GetBidBidderConversationList(int bidId)
    {
        var request = _httpHelper.GetBaseRequest<BidConversationsRequest>();
        request.BidId = bidId;
        return await _httpHelper.SendRequest<List<BidBidderConversation>, BidConversationsRequest>(request, $"{ControllerName}/{nameof(GetBidBidderConversationList)}");
    }

    /// <summary>
    /// commentFk is the bid conversation's thread id.
    /// </summary>
    public async Task<BidIdResponse> GetBidId(int commentFk) =>
        await SendThreadRequest<BidIdResponse>(commentFk, CommentType.Bid, nameof(GetBidId));

    /// <summary>
    /// The caller chooses the comment type here, whereas GetBidId and GetQuestionAndAnswerThread
    /// fix it to Bid and General respectively.
    /// </summary>
    public async Task<List<Comment>> GetConversationThread(int threadId, CommentType commentType) =>
        await SendThreadRequest<List<Comment>>(threadId, commentType, nameof(GetConversationThread));

    public async Task<ConversationThread> GetQuestionAndAnswerThread(int threadId) =>
        await SendThreadRequest<ConversationThread>(threadId, CommentType.General, nameof(GetQuestionAndAnswerThread));

    /// <summary>
    /// isBid and includePartners default to false, so a caller that omits them sends both flags as
    /// false.
    /// </summary>
    public async Task<UpdateCommentOperationResult> GetConversationVisibilitySettings(int threadId, int commentOId, CommentType commentType, int projectId, bool isBid = false, bool includePartners = false)
    {
        // The four identifying fields come from GetVisibilityRequest, and this call adds only the
        // two flags, not IsVisibleToClient or IsVisibleToPartner.
        var request = GetVisibilityRequest(threadId, commentOId, commentType, projectId);
        request.IsBid = isBid;
        request.IncludePartners = includePartners;
        return await _httpHelper.SendRequest<UpdateCommentOperationResult, CommentVisibilityRequest>(request, $"{ControllerName}/{nameof(GetConversationVisibilitySettings)}");
    }

    /// <summary>
    /// The page builds the request itself; the signed-in user's fields are added here. A comment
    /// carries its files, so it is sent with the maximum timeout.
    /// </summary>
    public async Task<UpdateCommentOperationResult> UpdateComment(UpdateCommentRequest request)
    {
        // A fresh base request is made only to read the signed-in user's ids and is never sent
        // itself.
        var baseRequest = _httpHelper.GetBaseRequest<BaseRequest>();
        // These three assignments overwrite whatever the caller put in the same fields, so the
        // request always goes out as the current user.
        request.ContractorId = baseRequest.ContractorId;
        request.CurrentUserId = baseRequest.CurrentUserId;
        request.CurrentUserType = baseRequest.CurrentUserType;
        return await _httpHelper.SendRequestWithMaxTimeOut<UpdateCommentOperationResult, UpdateCommentRequest>(request, $"{ControllerName}/{nameof(UpdateComment)}");
    }

    /// <summary>
    /// Bid comments are built here from separate arguments rather than from a request object the
    /// caller prepares.
    /// </summary>
    public async Task<UpdateCommentOperationResult> UpdateBidComment(int projectId, int bidRequestId, string messageText, bool sendToAllBidders, int threadId, bool isVisibleToClient, bool isVisibleToPartner, List<FileAttachmentRequest> fileAttachments, List<AssignableUser> mentionedUsers)
    {
        var request = _httpHelper.GetBaseRequest<BidCommentRequest>();
        request.ProjectId = projectId;
        request.BidRequestId = bidRequestId;
        request.MessageText = messageText;
        request.SendToAllBidders = sendToAllBidders;
        request.ThreadId = threadId;
        request.IsVisibleToClient = isVisibleToClient;
        request.IsVisibleToPartner = isVisibleToPartner;
        request.FileAttachments = fileAttachments;
        // Only each user's AssigneeOId is sent, so users with ids 7 and 9 give [7, 9]. A null list
        // becomes an empty list, so the field is never null.
        request.MentionedUserIds = mentionedUsers?.Select(user => user.AssigneeOId).ToList() ?? [];
        return await _httpHelper.SendRequestWithMaxTimeOut<UpdateCommentOperationResult, BidCommentRequest>(request, $"{ControllerName}/{nameof(UpdateBidComment)}");
    }

    public async Task<UpdateCommentOperationResult> UpdateCommentClientVisibility(int threadId, int commentOId, CommentType commentType, int projectId, bool isVisibleToClient)
    {
        // IsVisibleToPartner is not set here, so this call carries only the client flag.
        var request = GetVisibilityRequest(threadId, commentOId, commentType, projectId);
        request.IsVisibleToClient = isVisibleToClient;
        return await _httpHelper.SendRequest<UpdateCommentOperationResult, CommentVisibilityRequest>(request, $"{ControllerName}/{nameof(UpdateCommentClientVisibility)}");
    }

    public async Task<UpdateCommentOperationResult> UpdateCommentPartnerVisibility(int threadId, int commentOId, CommentType commentType, int projectId, bool isVisibleToPartner)
    {
        // Mirrors the client case: only IsVisibleToPartner is set on top of the shared fields.
        var request = GetVisibilityRequest(threadId, commentOId, commentType, projectId);
        request.IsVisibleToPartner = isVisibleToPartner;
        return await _httpHelper.SendRequest<UpdateCommentOperationResult, CommentVisibilityRequest>(request, $"{ControllerName}/{nameof(UpdateCommentPartnerVisibility)}");
    }

    public async Task<UpdateCommentOperationResult> UpdateCommentPartners(bool isBid, int threadId, string partnerName, List<int> partnerIdsToAdd, List<int> partnerIdsToRemove, int commentOId, CommentType commentType, int projectId, bool notifyPartners)
    {
        // Additions and removals go in one request as two separate id lists, alongside the partner
        // name and the notify flag.
        var request = _httpHelper.GetBaseRequest<CommentPartnersRequest>();
        request.IsBid = isBid;
        request.ThreadId = threadId;
        request.PartnerName = partnerName;
        request.PartnerIdsToAdd = partnerIdsToAdd;
        request.PartnerIdsToRemove = partnerIdsToRemove;
        request.CommentOId = commentOId;
        request.CommentType = commentType;
        request.ProjectId = projectId;
        request.NotifyPartners = notifyPartners;
        return await _httpHelper.SendRequest<UpdateCommentOperationResult, CommentPartnersRequest>(request, $"{ControllerName}/{nameof(UpdateCommentPartners)}");
    }

    /// <summary>
    /// Moves the comment to the selected item of the same project.
    /// </summary>
    public async Task<OperationResult> MoveComment(int commentFk, ItemType itemType, bool isVisibleToClient, bool isVisibleToPartner, MessageEntityType entityType, int commentOId, int projectId, ProjectEntity targetEntity)
    {
        var request = GetMoveRequest(commentFk, itemType, isVisibleToClient, isVisibleToPartner, entityType, commentOId, projectId);
        // The target item comes from targetEntity, while the target project is set to the
        // comment's own project id.
        request.TargetItemId = targetEntity.ItemId;
        request.TargetItemType = targetEntity.ItemType;
        request.TargetProjectId = projectId;
        return await _httpHelper.SendRequest<OperationResult, MoveCommentRequest>(request, $"{ControllerName}/{nameof(MoveComment)}");
    }

    public async Task<OperationResult> MoveCommentToMessages(int commentFk, ItemType itemType, bool isVisibleToClient, bool isVisibleToPartner, MessageEntityType entityType, int commentOId, int projectId, int targetProjectId, MoveMessageTargetType targetType)
    {
        var request = GetMoveRequest(commentFk, itemType, isVisibleToClient, isVisibleToPartner, entityType, commentOId, projectId);
        // Unlike MoveComment, no target item is set; the caller names the target project, which
        // may differ from projectId, and the target type.
        request.TargetProjectId = targetProjectId;
        request.TargetType = targetType;
        return await _httpHelper.SendRequest<OperationResult, MoveCommentRequest>(request, $"{ControllerName}/{nameof(MoveCommentToMessages)}");
    }

    /// <summary>
    /// Thread lookups share this helper. For example, GetConversationThread(15, type) posts thread
    /// 15 with that type to Communication/GetConversationThread and reads the answer as T.
    /// </summary>
    private async Task<T> SendThreadRequest<T>(int threadId, CommentType commentType, string action)
    {
        var request = _httpHelper.GetBaseRequest<CommentThreadRequest>();
        request.ThreadId = threadId;
        request.CommentType = commentType;
        return await _httpHelper.SendRequest<T, CommentThreadRequest>(request, $"{ControllerName}/{action}");
    }

    /// <summary>
    /// Returns the request unsent so each caller can add its own flag before sending it to its own
    /// route.
    /// </summary>
    private CommentVisibilityRequest GetVisibilityRequest(int threadId, int commentOId, CommentType commentType, int projectId)
    {
        var request = _httpHelper.GetBaseRequest<CommentVisibilityRequest>();
        request.ThreadId = threadId;
        request.CommentOId = commentOId;
        request.CommentType = commentType;
        request.ProjectId = projectId;
        return request;
    }

    /// <summary>
    /// Fills every field common to both moves and returns without sending, leaving the callers to
    /// set the target fields.
    /// </summary>
    private MoveCommentRequest GetMoveRequest(int commentFk, ItemType itemType, bool isVisibleToClient, bool isVisibleToPartner, MessageEntityType entityType, int commentOId, int projectId)
    {
        var request = _httpHelper.GetBaseRequest<MoveCommentRequest>();
        request.CommentFK = commentFk;
        request.ItemType = itemType;
        request.IsVisibleToClient = isVisibleToClient;
        request.IsVisibleToPartner = isVisibleToPartner;
        request.EntityType = entityType;
        request.CommentOId = commentOId;
        request.ProjectId = projectId;
        return request;
    }
}
