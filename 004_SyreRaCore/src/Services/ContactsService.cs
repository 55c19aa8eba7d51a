/*
 * Wraps the Contacts endpoints of a remote service. Each method asks the HTTP helper for a base
 * request of the matching type, fills in that call's own fields, and awaits SendRequest with a
 * route built from ControllerName and the method's own name via nameof. No state is shared between
 * calls beyond the injected helper, so the methods can be called in any order. UpdateContact is
 * the only method that reshapes its input, merging an original and an updated contact into one
 * request.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Contacts;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;
using Contact = SyreRa.Core.Entities.Responses.Contacts.Contact;

namespace SyreRa.Core.Services;

/// <summary>
/// Provides Contact specific operations 
/// </summary>
public class ContactsService(IHttpHelper httpHelper) : ServiceBase, IContactsService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    /// <summary>
    /// Forms the first route segment, so GetContacts posts to "Contacts/GetContacts"; changing this
    /// value or renaming a method changes the endpoint that is called.
    /// </summary>
    protected override string ControllerName => "Contacts";

    /// <summary>
    /// Gets Contact Activities for the given Contact Id
    /// </summary>
    /// <param name="contactId"></param>
    /// <returns></returns>
    public async Task<List<ContactActivity>> GetContactActivities(int contactId)
    {
        // The request comes from the helper rather than being constructed here, so whatever base
        // fields the helper sets are kept; only the contact id is added.
        var request = _httpHelper.GetBaseRequest<ContactDetailsRequest>();
        request.ContactId = contactId;

        return await _httpHelper.SendRequest<List<ContactActivity>, ContactDetailsRequest>(request, $"{ControllerName}/{nameof(GetContactActivities)}");
    }

    /// <summary>
    /// Gets the Contact Details for the given Contact Id
    /// </summary>
    /// <param name="contactId"></param>
    /// <returns></returns>
    public async Task<ContactDetails> GetContactDetails(int contactId)
    {
        var request = _httpHelper.GetBaseRequest<ContactDetailsRequest>();
        request.ContactId = contactId;
        // Unlike the activities and opportunities routes, this one is prefixed with "a/", giving
        // "a/Contacts/GetContactDetails".
        return await _httpHelper.SendRequest<ContactDetails, ContactDetailsRequest>(request, $"a/{ControllerName}/{nameof(GetContactDetails)}");
    }

    /// <summary>
    /// Gets the Contact Opportunities for the given Contact Id
    /// </summary>
    /// <param name="contactId"></param>
    /// <returns></returns>
    public async Task<List<ContactOpportunity>> GetContactOpportunities(int contactId)
    {
        var request = _httpHelper.GetBaseRequest<ContactDetailsRequest>();
        request.ContactId = contactId;

        return await _httpHelper.SendRequest<List<ContactOpportunity>, ContactDetailsRequest>(request, $"{ControllerName}/{nameof(GetContactOpportunities)}");
    }

    /// <summary>
    /// Gets the contact with details for the given UserOId
    /// </summary>
    /// <param name="userOId"></param>
    /// <returns></returns>
    public async Task<ContactWithDetails> GetContactWithDetails(int userOId)
    {
        // This lookup is keyed by UserOId through a ContactRequest, not by contact id like the
        // other lookups.
        var request = _httpHelper.GetBaseRequest<ContactRequest>();
        request.UserOId = userOId;

        return await _httpHelper.SendRequest<ContactWithDetails, ContactRequest>(request, $"{ControllerName}/{nameof(GetContactWithDetails)}");
    }

    /// <summary>
    /// Gets List of Contacts
    /// </summary>
    /// <returns></returns>
    public async Task<List<Contact>> GetContacts()
    {
        // No fields are added, so the list is requested with only what the base request carries.
        var request = _httpHelper.GetBaseRequest<ContactsRequest>();

        return await _httpHelper.SendRequest<List<Contact>, ContactsRequest>(request, $"{ControllerName}/{nameof(GetContacts)}");
    }

    /// <summary>
    /// Gets the Contact Types
    /// </summary>
    /// <returns></returns>
    public async Task<ContactTypes> GetContactTypes()
    {
        var request = _httpHelper.GetBaseRequest<ContactTypesRequest>();

        return await _httpHelper.SendRequest<ContactTypes, ContactTypesRequest>(request, $"{ControllerName}/{nameof(GetContactTypes)}");
    }

    /// <summary>
    /// Updates the Contact
    /// </summary>
    /// <param name="originalContact"></param>
    /// <param name="updatedContact"></param>
    /// <returns></returns>
    public async Task<OperationResult> UpdateContact(Entities.DataTransfer.FullContact originalContact, Entities.DataTransfer.FullContact updatedContact)
    {
        var request = _httpHelper.GetBaseRequest<UpdateContactRequest>();
        // Any non-positive type id is sent as -1, so 0 or -5 both become -1 while 3 stays 3.
        request.ContactTypeId = updatedContact.ContactTypeId > 0 ? updatedContact.ContactTypeId : -1;
        request.CompanyName = updatedContact.Company;
        request.ContactId = updatedContact.ContactId;
        request.FirstName = updatedContact.FirstName;
        request.LastName = updatedContact.LastName;
        request.NewSecondaryEmail = updatedContact.SecondaryEmail;
        request.PhoneNumberList = updatedContact.PhoneNumbers;
        // This is the only value read from originalContact, and it is sent alongside
        // NewSecondaryEmail so both the old and the new secondary address reach the server.
        request.PreviousSecondaryEmail = originalContact.SecondaryEmail;
        request.PrimaryEmailAddress = updatedContact.PrimaryEmail;
        // When the updated contact has no address, request.Address is left as the helper created
        // it.
        if(updatedContact.Address is not null)
        {
            // Each null address part is sent as an empty string, while AddressId is copied as is.
            request.Address = new Address()
            {
                AddressId = updatedContact.Address.AddressId,
                AddressLine1 = updatedContact.Address.AddressLine1 ?? string.Empty,
                AddressLine2 = updatedContact.Address.AddressLine2 ?? string.Empty,
                City= updatedContact.Address.City ?? string.Empty,
                State = updatedContact.Address.State ?? string.Empty,
                Country = updatedContact.Address.Country ?? string.Empty,
                PostalCode = updatedContact.Address.PostalCode ?? string.Empty
            };
        }

        return await _httpHelper.SendRequest<OperationResult, UpdateContactRequest>(request, $"a/{ControllerName}/{nameof(UpdateContact)}");
    }

    /// <summary>
    /// Updates the Opportunity with updated Labels
    /// </summary>
    /// <param name="opportunity"></param>
    /// <param name="currentContactId"></param>
    /// <returns></returns>
    public async Task<OperationResult> UpdateOpportunity(ContactOpportunity opportunity, int currentContactId)
    {
        // The whole opportunity object is sent together with the id of the contact it is being
        // updated for.
        var request = _httpHelper.GetBaseRequest<UpdateOpportuinityRequest>();
        request.Opportunity = opportunity;
        request.ContactId = currentContactId;

        return await _httpHelper.SendRequest<OperationResult, UpdateOpportuinityRequest>(request, $"{ControllerName}/{nameof(UpdateOpportunity)}");
    }
}
