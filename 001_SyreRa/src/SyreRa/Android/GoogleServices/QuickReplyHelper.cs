using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Comments;
using SyreRa.Core.Entities.Responses.PushNotifications;
using SyreRa.Core.Initializers;

namespace SyreRa.Android.GoogleServices
{
    /// <summary>
    /// Sends the text typed into a notification's inline reply as a comment on the thread the
    /// notification came from.
    /// </summary>
    public static class QuickReplyHelper
    {
        public static async Task SendQuickReply(string reply, CommentNotificationPayload payload)
        {
            var communicationService = CoreInitializer.Container.GetRequiredService<ICommunicationService>();
            await communicationService.UpdateComment(new UpdateCommentRequest
            {
                AssociationId = payload.CommentFK,
                CommentType = payload.CommentType,
                ProjectId = payload.ProjectId,
                CommentText = reply,
                CommentDateTime = DateTime.Now
            });
        }
    }
}
