namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactRequest
{
    public int UserOId { get; set; }
}
