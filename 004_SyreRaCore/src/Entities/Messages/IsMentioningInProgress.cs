using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    /// <summary>
    /// Value is true while a mention is being typed in the conversation's message box.
    /// </summary>
    public class IsMentioningInProgress : ValueChangedMessage<bool>
    {
        public IsMentioningInProgress(bool inProgress) : base(inProgress)
        {
        }
    }
}
