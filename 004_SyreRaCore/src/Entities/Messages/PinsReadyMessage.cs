/*
 * Carries a List of Object as Value; calling the constructor with no argument leaves Value null.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging.Messages;



namespace SyreRa.Core.Entities.Messages
{
    public class PinsReadyMessage : ValueChangedMessage<List<Object>>
    {
        public PinsReadyMessage(List<Object> pins = null) : base(pins)
        {
        }
    }
}
