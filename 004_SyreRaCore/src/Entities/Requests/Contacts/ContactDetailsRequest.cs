/*
 * Request carrying a single contact id on top of BaseRequest.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactDetailsRequest : BaseRequest
{
    public int ContactId { get; set; }
}
