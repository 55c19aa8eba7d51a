using System;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    /// <summary>
    /// Carries the link the app was opened with from outside.
    /// </summary>
    public class ExternalAppLinkMessage : ValueChangedMessage<Uri>
    {
        public ExternalAppLinkMessage(Uri uri) : base(uri)
        {
        }
    }
}
