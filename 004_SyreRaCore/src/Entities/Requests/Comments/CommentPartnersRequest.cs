/*
 * Carries, on top of ProjectBaseRequest, the values ICommunicationService.UpdateCommentPartners
 * takes as separate parameters: bid flag, thread, partner name, id lists, comment id and type, and
 * the notify flag.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// Partners added to or removed from a comment thread.
/// </summary>
public class CommentPartnersRequest : ProjectBaseRequest
{
    public bool IsBid { get; set; }
    public int ThreadId { get; set; }
    public string PartnerName { get; set; }
    public List<int> PartnerIdsToAdd { get; set; }
    public List<int> PartnerIdsToRemove { get; set; }
    public int CommentOId { get; set; }
    public CommentType CommentType { get; set; }
    public bool NotifyPartners { get; set; }
}
