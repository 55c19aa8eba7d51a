using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class UpdateOpportuinityRequest
{
    public ContactOpportunity Opportunity { get; set; }

    public int ContactId { get; set; }
}
