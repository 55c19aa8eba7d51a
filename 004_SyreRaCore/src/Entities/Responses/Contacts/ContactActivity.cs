namespace SyreRa.Core.Entities.Responses.Contacts;

/// <summary>
/// One of a contact's activities, as its details list it: the activity's id (which opens it),
/// title and date.
/// </summary>
public class ContactActivity
{
    public int ActivityId { get; set; }

    public string Title { get; set; }

    public DateTime? ActivityDate { get; set; }
}
