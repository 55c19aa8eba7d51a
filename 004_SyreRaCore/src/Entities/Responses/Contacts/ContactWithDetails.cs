namespace SyreRa.Core.Entities.Responses.Contacts;

public class ContactWithDetails
{
    public int ContractorContactTypeId { get; set; }

    public string ContractorContactTypeName { get; set; }
}
