/*
 * Groups the activity, employee, entry-type and project choices with the last selected project,
 * activity and entry type. Nothing has a default, so every member stays null until assigned.
 */
using System.Collections.Generic;
using SyreRa.Components.DisplayModels;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.TimeClock;

public class TimeClockSelectablesDataTransfer
{
	public List<SelectableItemDisplayModel> AvailableActivities { get; set; }

	public List<SelectableItemDisplayModel> AvailableEmployees { get; set; }

	public List<SelectableItemDisplayModel> AvailableEntryTypes { get; set; }

	public List<SelectableItemDisplayModel> AvailableProjects { get; set; }

	/// <summary>
	/// Nothing checks that this item is one of the entries in AvailableProjects.
	/// </summary>
	public SelectableItemDisplayModel LastSelectedProject { get; set; }

	public SelectableItemDisplayModel LastSelectedActivity { get; set; }

	public SelectableItemDisplayModel LastSelectedEntryType { get; set; }
}
