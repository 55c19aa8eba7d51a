/*
 * Carries one selected display item and its time-clock selectable type. It also holds a flag that
 * is fixed when the object is built and defaults to false.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.TimeClock;

public class TimeClockSelectableItemDataTransfer
{
	/// <summary>
	/// From EntryDetails or AddEditEntry page
	/// </summary>
	public bool IsFromAddEditEntryPage { get; }

	public TimeClockSelectableItemDataTransfer(bool isFromEntryDetailsPage = false)
	{
		// The flag has no setter, so this constructor is the only place it is set.
		IsFromAddEditEntryPage = isFromEntryDetailsPage;
	}

	public SelectableItemDisplayModel SelectedItem { get; set; }

	public TimeClockSelectableItemType TimeClockSelectableItemType { get; set; }
}
