/*
 * Carries a List of Object as the message Value, so receivers must cast each item themselves.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging.Messages;



namespace SyreRa.Core.Entities.Messages
{
    public class HistoryReadyMessage : ValueChangedMessage<List<Object>>
    {
        public HistoryReadyMessage(List<Object> pins) : base(pins)
        {
        }
    }
}
