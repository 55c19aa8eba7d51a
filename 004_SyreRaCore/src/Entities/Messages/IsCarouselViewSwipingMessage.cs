/*
 * Carries one bool, named inSwiping in the constructor, as the message Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    public class IsCarouselViewSwipingMessage : ValueChangedMessage<bool>
    {
        public IsCarouselViewSwipingMessage(bool inSwiping) : base(inSwiping)
        {
        }
    }
}
