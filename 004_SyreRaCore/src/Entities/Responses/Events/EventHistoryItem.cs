/*
 * One event history entry, made up of a message, preformatted date text and an event ID.
 */
namespace SyreRa.Core.Entities.Responses.Events;

public class EventHistoryItem
{
    public string Message { get; set; }

    public string EventDateDisplay { get; set; }

    public int EventId { get; set; }
}
