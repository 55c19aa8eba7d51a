namespace SyreRa.Core.Entities.Responses.Contacts;

/// <summary>
/// A row of the contacts list: the contact's names, company, contact type and image, and the app
/// user it is (CoConUserOId, -1 when it is none).
/// </summary>
public class Contact
{
    public int ContactId { get; set; }

    public int ContractorContactTypeId { get; set; }

    public string ContractorContactTypeName { get; set; }

    public string CompanyName { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string ImageUrl { get; set; }

    public int CoConUserOId { get; set; }
}
