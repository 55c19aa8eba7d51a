using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Contacts;

/// <summary>
/// One of a contact's phone numbers with its extension and type; mapped to and from the service's
/// ContactPhoneNumber.
/// </summary>
public class PhoneNumberDisplayModel : ObservableObject
{
    public int PhoneId { get; set; }

    public string PhoneNumber { get; set; }

    public string Extension { get; set; }

    public int PhoneTypeId { get; set; }

    public string PhoneTypeText { get; set; }
}
