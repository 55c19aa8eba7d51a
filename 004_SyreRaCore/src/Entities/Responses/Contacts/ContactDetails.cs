using SyreRa.Core.Entities.DataTransfer;

namespace SyreRa.Core.Entities.Responses.Contacts;

/// <summary>
/// The contact the details call returns: the flat contact record with its address, emails and
/// phone numbers.
/// </summary>
public class ContactDetails : FullContact
{
}
