namespace SyreRa.Core.Entities.Shared;

public class ContactPhoneNumber
{
}
