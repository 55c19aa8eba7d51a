/*
 * Adds nothing to BaseRequest; the type alone marks a contacts-list request.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class ContactsRequest : BaseRequest
{
}
