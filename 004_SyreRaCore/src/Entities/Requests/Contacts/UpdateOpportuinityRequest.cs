/*
 * Request pairing a ContactOpportunity with a contact id, matching the inputs of
 * IContactsService.UpdateOpportunity.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class UpdateOpportuinityRequest : BaseRequest
{
    public ContactOpportunity Opportunity { get; set; }

    public int ContactId { get; set; }
}
