/*
 * Holds one contact phone number with its extension and its phone type id and text.
 */
namespace SyreRa.Core.Entities.Shared;

public class ContactPhoneNumber
{
    public int PhoneId { get; set; }

    public string PhoneNumber { get; set; }

    public string Extension { get; set; }

    public int PhoneTypeId { get; set; }

    public string PhoneTypeText { get; set; }
}
