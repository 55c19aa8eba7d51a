/*
 * Copies contact display data from one model into another, either into an existing instance or
 * into a new clone. CopyValuesFrom does the field-by-field transfer, sharing references for the
 * address, activities and image bytes. Clone runs CopyValuesFrom first, then swaps in fresh
 * address and phone number objects so that the copy can be edited on its own. It also copies the
 * two members that CopyValuesFrom leaves alone.
 */
using SyreRa.UI.Entities.DisplayModels.Contacts;

namespace SyreRa.UI.Entities.Extensions;

public static class CloningExtensions
{
    /// <summary>
    /// A shallow copy onto an existing model: reference-type values such as Address, Activities and
    /// ImageBytes end up shared with the source. Opportunities and DetailsHaveBeenSet are not
    /// touched here.
    /// </summary>
    public static void CopyValuesFrom(this FullContactDisplayModel clonedContact, FullContactDisplayModel contactToClone)
    {
        clonedContact.Activities = contactToClone.Activities;
        clonedContact.Address = contactToClone.Address;
        clonedContact.Company = contactToClone.Company;
        clonedContact.ContactId = contactToClone.ContactId;
        clonedContact.ContactTypeId = contactToClone.ContactTypeId;
        clonedContact.ContactTypeName = contactToClone.ContactTypeName;
        clonedContact.FirstName = contactToClone.FirstName;
        clonedContact.ImageBytes = contactToClone.ImageBytes;
        clonedContact.ImageUrl = contactToClone.ImageUrl;
        clonedContact.LastName = contactToClone.LastName;
        // Keeps the target's own PhoneNumbers collection and fills it with the source's phone
        // number objects, so the items themselves are shared.
        clonedContact.PhoneNumbers.ReplaceRange(contactToClone.PhoneNumbers);
        clonedContact.PrimaryEmail = contactToClone.PrimaryEmail;
        clonedContact.SecondaryEmail = contactToClone.SecondaryEmail;
        clonedContact.IsCoConUser = contactToClone.IsCoConUser;
        clonedContact.ContactId = contactToClone.ContactId;
    }

    /// <summary>
    /// A copy to edit: the address and each phone number are new objects, so edits to the copy
    /// leave the original as it was. Activities and opportunities are shared.
    /// </summary>
    public static FullContactDisplayModel Clone(this FullContactDisplayModel contactToClone)
    {
        var clone = new FullContactDisplayModel();
        clone.CopyValuesFrom(contactToClone);
        // Overwrites the shared address that CopyValuesFrom just assigned; a null source address
        // stays null on the clone.
        clone.Address = contactToClone.Address is null ? null : new AddressDisplayModel
        {
            AddressId = contactToClone.Address.AddressId,
            AddressLine1 = contactToClone.Address.AddressLine1,
            AddressLine2 = contactToClone.Address.AddressLine2,
            City = contactToClone.Address.City,
            State = contactToClone.Address.State,
            Country = contactToClone.Address.Country,
            PostalCode = contactToClone.Address.PostalCode
        };
        // Replaces the shared phone items placed by CopyValuesFrom with new objects carrying the
        // same five values.
        clone.PhoneNumbers.ReplaceRange(contactToClone.PhoneNumbers.Select(p => new PhoneNumberDisplayModel
        {
            PhoneId = p.PhoneId,
            PhoneNumber = p.PhoneNumber,
            Extension = p.Extension,
            PhoneTypeId = p.PhoneTypeId,
            PhoneTypeText = p.PhoneTypeText
        }));
        // CopyValuesFrom does not copy these two members, so Clone sets them here; Opportunities
        // remains the same reference as the source's.
        clone.Opportunities = contactToClone.Opportunities;
        clone.DetailsHaveBeenSet = contactToClone.DetailsHaveBeenSet;
        return clone;
    }
}
