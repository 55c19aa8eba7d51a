using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IContactsService
{
    Task<List<Contact>> GetContacts();
    Task<OperationResult> UpdateContact(FullContact originalContact, FullContact updatedContact);
    Task<OperationResult> UpdateOpportunity(ContactOpportunity opportunity, int currentContactId);
}
