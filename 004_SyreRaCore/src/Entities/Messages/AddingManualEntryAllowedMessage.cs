/*
 * Wraps a single bool in the toolkit's ValueChangedMessage, read back through its Value property.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages;

public class AddingManualEntryAllowedMessage : ValueChangedMessage<bool>
{
    public AddingManualEntryAllowedMessage(bool value) : base(value)
    {
    }
}
