/*
 * Describes one comment or question in a project conversation: its time, author name, text and
 * kind, the displayed item name, and ids for the comment and its item.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class ProjectConversation
{
    public DateTime CommentDateTime { get; set; }

    public int CommentFK { get; set; }

    public string DisplayedItemName { get; set; }

    public int CommentOrQuestionId { get; set; }

    public bool IsQuestion { get; set; }

    public string CommentType { get; set; }

    public string UserFullName { get; set; }

    public string CommentText { get; set; }
}
