using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.PushNotifications;

/// <summary>
/// What a comment notification carries: the project, the commented item and its type.
/// </summary>
public class CommentNotificationPayload
{
    public int ProjectId { get; set; }

    public int CommentFK { get; set; }

    public CommentType CommentType { get; set; }

    public string AssociatedItemName { get; set; }
}
