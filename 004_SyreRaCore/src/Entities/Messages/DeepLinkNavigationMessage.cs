using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    /// <summary>
    /// Asks the app to run its initial navigation again with the deep link's options.
    /// </summary>
    public class DeepLinkNavigationMessage : ValueChangedMessage<Dictionary<string, object>>
    {
        public DeepLinkNavigationMessage(Dictionary<string, object> options) : base(options)
        {
        }
    }
}
