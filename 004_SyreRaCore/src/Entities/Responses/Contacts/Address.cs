/*
 * A postal address with two street lines, city, state, country, postal code and an ID; every
 * string is null unless it is set.
 */
namespace SyreRa.Core.Entities.Responses.Contacts;

public class Address
{
    public string AddressLine1 { get; set; }

    public string AddressLine2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string PostalCode { get; set; }

    public int AddressId { get; set; }
}
