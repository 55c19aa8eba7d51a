/*
 * Project and bid conversations: listing, searching and reading threads, reading and changing
 * visibility settings, updating comments, managing partners on a thread, and moving comments to
 * another entity or to messages. Comment and visibility changes return
 * UpdateCommentOperationResult, the two moves an OperationResult.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Comments;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Bids;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Interfaces.Services;

/// <summary>Conversations, comment threads and their visibility.</summary>
public interface ICommunicationService
{
    Task<List<ProjectConversation>> GetProjectConversationList(int projectId);
    Task<List<ConversationSearchResult>> SearchConversations(int projectId, string searchText);
    Task<List<BidBidderConversation>> GetBidBidderConversationList(int bidId);
    /// <summary>
    /// Resolves a bid id from a comment foreign key.
    /// </summary>
    Task<BidIdResponse> GetBidId(int commentFk);
    Task<List<Comment>> GetConversationThread(int threadId, CommentType commentType);
    Task<ConversationThread> GetQuestionAndAnswerThread(int threadId);
    /// <summary>
    /// isBid and includePartners both default to false, so a plain call reads settings for a
    /// non-bid thread without partners.
    /// </summary>
    Task<UpdateCommentOperationResult> GetConversationVisibilitySettings(int threadId, int commentOId, CommentType commentType, int projectId, bool isBid = false, bool includePartners = false);
    Task<UpdateCommentOperationResult> UpdateComment(UpdateCommentRequest request);
    /// <summary>
    /// Takes each bid comment field as its own parameter rather than a request object like
    /// UpdateComment does.
    /// </summary>
    Task<UpdateCommentOperationResult> UpdateBidComment(int projectId, int bidRequestId, string messageText, bool sendToAllBidders, int threadId, bool isVisibleToClient, bool isVisibleToPartner, List<FileAttachmentRequest> fileAttachments, List<AssignableUser> mentionedUsers);
    Task<UpdateCommentOperationResult> UpdateCommentClientVisibility(int threadId, int commentOId, CommentType commentType, int projectId, bool isVisibleToClient);
    Task<UpdateCommentOperationResult> UpdateCommentPartnerVisibility(int threadId, int commentOId, CommentType commentType, int projectId, bool isVisibleToPartner);
    /// <summary>
    /// Parameters mirror the fields of CommentPartnersRequest: bid flag, thread, partner name, ids
    /// to add and remove, comment id and type, project and notify flag.
    /// </summary>
    Task<UpdateCommentOperationResult> UpdateCommentPartners(bool isBid, int threadId, string partnerName, List<int> partnerIdsToAdd, List<int> partnerIdsToRemove, int commentOId, CommentType commentType, int projectId, bool notifyPartners);
    /// <summary>
    /// Moves to a ProjectEntity target, while MoveCommentToMessages moves to a target project id
    /// with a MoveMessageTargetType.
    /// </summary>
    Task<OperationResult> MoveComment(int commentFk, ItemType itemType, bool isVisibleToClient, bool isVisibleToPartner, MessageEntityType entityType, int commentOId, int projectId, ProjectEntity targetEntity);
    Task<OperationResult> MoveCommentToMessages(int commentFk, ItemType itemType, bool isVisibleToClient, bool isVisibleToPartner, MessageEntityType entityType, int commentOId, int projectId, int targetProjectId, MoveMessageTargetType targetType);
}
