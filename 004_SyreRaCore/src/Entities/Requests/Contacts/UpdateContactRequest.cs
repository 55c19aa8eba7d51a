/*
 * Contact edit request: type, company, names, primary email, phone list and address, with the
 * previous and new secondary email as two separate fields.
 */
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Requests.Contacts;

public class UpdateContactRequest : BaseRequest
{
    public int ContactTypeId { get; set; }

    public string CompanyName { get; set; }

    public int ContactId { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string NewSecondaryEmail { get; set; }

    public List<ContactPhoneNumber> PhoneNumberList { get; set; }

    public string PreviousSecondaryEmail { get; set; }

    public string PrimaryEmailAddress { get; set; }

    public Address Address { get; set; }
}
