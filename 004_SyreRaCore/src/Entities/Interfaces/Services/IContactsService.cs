/*
 * Contact reads by contact id or by user id, the full contact list, and updates of contacts and
 * opportunities; the alias makes Contact mean the type in Responses.Contacts.
 */
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;
using Contact = SyreRa.Core.Entities.Responses.Contacts.Contact;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IContactsService
{
    Task<List<ContactActivity>> GetContactActivities(int contactId);
    Task<ContactDetails> GetContactDetails(int contactId);
    Task<List<ContactOpportunity>> GetContactOpportunities(int contactId);
    /// <summary>
    /// Keyed by a user id, while the other reads here take a contact id.
    /// </summary>
    Task<ContactWithDetails> GetContactWithDetails(int userOId);
    Task<List<Contact>> GetContacts();
    /// <summary>
    /// Takes the original and the updated FullContact as separate arguments.
    /// </summary>
    Task<OperationResult> UpdateContact(FullContact originalContact, FullContact updatedContact);
    Task<OperationResult> UpdateOpportunity(ContactOpportunity opportunity, int currentContactId);
}
