/*
 * Describes one link between two tasks: the From fields name one task by id, name, sequence number
 * and dates, the To fields the other by id and sequence number, with PredecessorType and an
 * integer Lag.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskPredecessor
{
    public int PredecessorId { get; set; }

    public int WorkDays { get; set; }

    public int Lag { get; set; }

    public PredecessorType PredecessorType { get; set; }

    public DateTime FromTaskFinishDate { get; set; }

    public int PercentComplete { get; set; }

    public int FromTaskOId { get; set; }

    public string FromTaskName { get; set; }

    public DateTime FromTaskStartDate { get; set; }

    public int ToSequenceNumber { get; set; }

    public int FromSequenceNumber { get; set; }

    public int ToTaskOId { get; set; }
}
