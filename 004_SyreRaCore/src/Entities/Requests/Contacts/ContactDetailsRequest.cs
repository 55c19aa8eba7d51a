namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactDetailsRequest
{
    public int ContactId { get; set; }
}
