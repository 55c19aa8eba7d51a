/*
 * Wraps a bool, named inProgress in the constructor, as the message Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    public class PageTappedMessage : ValueChangedMessage<bool>
    {
        public PageTappedMessage(bool inProgress) : base(inProgress)
        {

        }
    }
}
