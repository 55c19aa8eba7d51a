/*
 * Shared state for the contact on screen: its full record, the selectable contact types, the
 * current filter type, and a flag for updates made by add or edit.
 */
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

public interface ICurrentContactHelper
{
    List<GenericListItem> AvailableContactTypes { get; set; }
    FullContact CurrentContact { get; set; }
    GenericListItem CurrentFilterType { get; set; }
    bool HasBeenUpdatedByAddEdit { get; set; }
    void UpdateCurrent(FullContact updatedContact);
}
