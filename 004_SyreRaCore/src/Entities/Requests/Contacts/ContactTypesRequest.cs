namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactTypesRequest
{
}
