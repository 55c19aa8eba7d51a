using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// Text to find in a project's conversations.
/// </summary>
public class ConversationSearchRequest : ProjectBaseRequest
{
    public string SearchText { get; set; }
}
