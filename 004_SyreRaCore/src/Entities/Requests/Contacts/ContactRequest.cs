/*
 * Request carrying a user id for a contact lookup, on top of BaseRequest.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactRequest : BaseRequest
{
    public int UserOId { get; set; }
}
