using SyreRa.Core.Entities.DataTransfer;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Copies of contacts, so an edit can be dropped without touching the original.
/// </summary>
public static class FullContactExtensions
{
    /// <summary>
    /// Returns a new contact with each property copied; the phone number list is a new list of
    /// the same items, and Address is shared with the original.
    /// </summary>
    public static FullContact Clone(this FullContact contact) => new()
    {
        Address = contact.Address,
        Company = contact.Company,
        ContactId = contact.ContactId,
        ContactTypeId = contact.ContactTypeId,
        ContactTypeName = contact.ContactTypeName,
        FirstName = contact.FirstName,
        ImageUrl = contact.ImageUrl,
        IsBelroVikUser = contact.IsBelroVikUser,
        LastName = contact.LastName,
        PhoneNumbers = contact.PhoneNumbers is null ? null : [.. contact.PhoneNumbers],
        PrimaryEmail = contact.PrimaryEmail,
        SecondaryEmail = contact.SecondaryEmail
    };
}
