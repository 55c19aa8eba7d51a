/*
 * Event data carrying one settable text message for event handlers.
 */
namespace SyreRa.Core.Entities.Events;

public class MessageEventArgs : EventArgs
{

    public MessageEventArgs(string message)
    {
        Message = message;
    }

    /// <summary>
    /// Leaves Message null until it is assigned.
    /// </summary>
    public MessageEventArgs()
    {
    }

    public string Message { get; set; }

}
