/*
 * Holds the contact currently being viewed, the available contact types and the chosen filter as
 * shared settable state. Contacts enter and leave through Clone, so callers receive and store the
 * clone rather than the held instance.
 */
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Repositories
{
    public class CurrentContactHelper : ICurrentContactHelper
    {
        public CurrentContactHelper()
        {
            AvailableContactTypes = [];
            CurrentContact = new FullContact();
        }

        public List<GenericListItem> AvailableContactTypes { get; set; }
        public FullContact CurrentContact { get; set; }
        public GenericListItem CurrentFilterType { get; set; }
        public bool HasBeenUpdatedByAddEdit { get; set; }
        public FullContact CloneCurrentContact()
        {
            // This returns null when no current contact is set.
            return CurrentContact.IsNull() ? null : CurrentContact.Clone();
        }

        public void UpdateCurrent(FullContact updatedContact)
        {
            // A null update is ignored and keeps the current contact.
            if (updatedContact.IsNull())
                return;

            CurrentContact = updatedContact.Clone();
        }
    }
}
