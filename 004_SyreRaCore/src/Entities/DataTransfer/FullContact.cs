/*
 * Carries one contact's details in a single object: name, company, emails, image, contact type,
 * address and phone numbers. All members are settable with no checks, so strings and the phone
 * list stay null unless set.
 */
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Shared;

namespace SyreRa.Core.Entities.DataTransfer;

public class FullContact
{
    public Address Address { get; set; }

    public string Company { get; set; }

    public int ContactId { get; set; }

    public int ContactTypeId { get; set; }

    public string ContactTypeName { get; set; }

    public string FirstName { get; set; }

    public string ImageUrl { get; set; }

    public bool IsBelroVikUser { get; set; }

    public string LastName { get; set; }

    public List<ContactPhoneNumber> PhoneNumbers { get; set; }

    public string PrimaryEmail { get; set; }

    public string SecondaryEmail { get; set; }
}
