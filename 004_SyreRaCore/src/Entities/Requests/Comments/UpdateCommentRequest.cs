/*
 * Comment update on top of ProjectBaseRequest: text, time, urgency, client and partner visibility,
 * mentioned users, partner ids, attachments and the current user id; it is the one argument of
 * ICommunicationService.UpdateComment.
 */
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

public class UpdateCommentRequest : ProjectBaseRequest
{
    public List<AssignableUser> AtMentionedUserList { get; set; }

    /// <summary>
    /// Identifies the item the comment is attached to, together with CommentType.
    /// </summary>
    public int AssociationId { get; set; }

    public CommentType CommentType { get; set; }

    public bool IsUrgent { get; set; }

    public bool ShareAllCommentsWithPartners { get; set; }

    public string CommentText { get; set; }

    public DateTime CommentDateTime { get; set; }

    public bool IsVisibleToClient { get; set; }

    public bool IsVisibleToPartner { get; set; }

    public int CurrentUserId { get; set; }

    /// <summary>
    /// An array, as FileAttachmentList is, while the mentioned users are a list.
    /// </summary>
    public int[] CommentContractorPartnerIdList { get; set; }

    public FileAttachment[] FileAttachmentList { get; set; }
}
