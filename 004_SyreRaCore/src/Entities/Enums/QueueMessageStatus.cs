/*
 * Queue message states, from Sent at 0 to Dead at 3.
 */
namespace SyreRa.Core.Entities.Enums;

public enum QueueMessageStatus
{
    Sent,
    Pending,
    Failed,
    Dead
}
