/*
 * Eight trigger settings; None (5) and NoTypes (1) are separate values, and the default is
 * TypesAssignedOnly.
 */
namespace SyreRa.Core.Entities.Enums;

public enum NotificationTriggerType
{
    TypesAssignedOnly,
    NoTypes,
    TypeAll,
    TypesWhereIResponded,
    TypesAtMentionsOnly,
    None,
    ConversationThread,
    All
}
