namespace SyreRa.Core.Entities.Responses.Contacts;

public class ContactPhoneNumber
{
}
