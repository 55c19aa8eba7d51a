/*
 * A user mentioned in a comment, given by ID and display name.
 */
namespace SyreRa.Core.Entities.Responses.Comments;

public class CommentMention
{
    public int UserId { get; set; }

    public string UserDisplayName { get; set; }
}
