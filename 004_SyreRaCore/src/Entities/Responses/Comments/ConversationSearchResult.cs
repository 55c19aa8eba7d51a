namespace SyreRa.Core.Entities.Responses.Comments;

/// <summary>
/// A conversation item whose text matches a search.
/// </summary>
public class ConversationSearchResult
{
    public int RelatedItemId { get; set; }
}
