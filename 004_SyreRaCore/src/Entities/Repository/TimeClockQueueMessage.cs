/*
 * One queued time clock operation: its event args, entry guid, operation type, the guid of the
 * entry switched from, creation time, optional entry id, status and retry count.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Events;

namespace SyreRa.Core.Entities.Repository;

public class TimeClockQueueMessage
{
    public MessageEventArgs Value { get; set; }

    public Guid EntryGUID { get; set; }

    public TimeClockOperationType OperationType { get; set; }

    public Guid TimeEntryGuidToSwitchFrom { get; set; }

    public DateTime DateCreated { get; set; }

    public int? TimeEntryId { get; set; }

    public QueueMessageStatus Status { get; set; }

    public int Retries { get; set; }
}
