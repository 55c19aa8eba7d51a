using SyreRa.UI.Entities.DisplayModels.Contacts;

namespace SyreRa.UI.Entities.Extensions;

public static class CloningExtensions
{
    /// <summary>
    /// Copies contact fields in place, so existing bindings to the target instance keep working.
    /// PhoneNumbers has its items replaced rather than the collection reassigned. Activities,
    /// Address and ImageBytes are shared by reference, not duplicated.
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
        clonedContact.PhoneNumbers.ReplaceRange(contactToClone.PhoneNumbers);
        clonedContact.PrimaryEmail = contactToClone.PrimaryEmail;
        clonedContact.SecondaryEmail = contactToClone.SecondaryEmail;
        clonedContact.IsCoConUser = contactToClone.IsCoConUser;
        clonedContact.ContactId = contactToClone.ContactId;
    }
}
