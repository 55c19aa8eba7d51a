using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyreRa.Components.DisplayModels;

namespace SyreRa.UI.Entities.DataTransfer.Shared;

/// <summary>
/// Settings passed to the multi-select list page; items are identified by int ids.
/// </summary>
public class DefaultOneRowMultiSelectableItemsListPageDataTransfer
{
	/// <summary>
	/// Takes an int and returns the raw result passed on for mapping.
	/// </summary>
	public Func<int, Task<object>> ServiceCallMethod { get; set; }

	/// <summary>
	///     List of selected employee Ids if passed in would be checked once the list page
	///     is shown
	/// </summary>
	public List<int> SelectedItems { get; set; }

	/// <summary>
	///     <para>
	///         Use this for the default implementation, if you want to use a custom mapper,
	///         refactor the list, and inline the mapping
	///     </para>
	/// </summary>
	public Func<object, List<int>, IEnumerable<SelectableItemDisplayModel>> DisplayModelConversionMethod { get; set; }
    
	/// <summary>
	///     Group by function in which the displayed items will be grouped (e.g. ManufacturerEquipment)
	/// </summary>
	public Func<IEnumerable<SelectableItemDisplayModel>, IEnumerable<IGrouping<string, SelectableItemDisplayModel>>> CustomGroupingMethod { get; set; } =
		list => list.GroupBy(u => u.GroupName).OrderBy(x => x.Key);

	/// <summary>
	///     <para>Pass a method here, to get the updated list of selected items</para>
	/// </summary>
	public Action<List<int>, object> GetUpdatedSelectedItemsMethod { get; set; }

	/// <summary>
	///     <para>If search is enabled this should be set to true</para>
	///     <para>Will also show the search icon in the header</para>
	/// </summary>
	public bool IsSearchEnabled { get; set; }

	/// <summary>
	///     <para>Pass in the method for searching if it is provided</para>
	/// </summary>
	public Func<object, string, object> SearchMethod { get; set; }

	/// <summary>
	///     <para>
	///         Used for displaying the page's header title, pass here if you want a different
	///         title
	///     </para>
	/// </summary>
	public string PageTitle { get; set; }
}
