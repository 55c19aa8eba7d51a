using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Contacts;

/// <summary>
/// A contact's address as the contact screens edit it; mapped to and from the service's Address.
/// </summary>
public class AddressDisplayModel : ObservableObject
{
    public int AddressId { get; set; }

    public string AddressLine1 { get; set; }

    public string AddressLine2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string PostalCode { get; set; }
}
