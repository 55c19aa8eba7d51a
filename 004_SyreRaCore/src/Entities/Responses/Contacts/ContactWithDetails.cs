namespace SyreRa.Core.Entities.Responses.Contacts;

/// <summary>
/// The contact an app user is (asked by the user's id): the contact's id, names, company and
/// image, and its contact type.
/// </summary>
public class ContactWithDetails
{
    public int ContactId { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Company { get; set; }

    public string ImageUrl { get; set; }

    public int ContractorContactTypeId { get; set; }

    public string ContractorContactTypeName { get; set; }
}
