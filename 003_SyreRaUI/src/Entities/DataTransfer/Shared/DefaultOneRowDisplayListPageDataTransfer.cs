using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums.Shared;

namespace SyreRa.UI.Entities.DataTransfer.Shared;

/// <summary>
/// Settings passed to the one-row list page: how to load, map, search and pick items.
/// </summary>
public class DefaultOneRowDisplayListPageDataTransfer
{
	/// <summary>
	/// Takes an int and returns the raw result that DisplayModelConversionMethod maps.
	/// </summary>
	public Func<int, Task<object>> ServiceCallMethod { get; set; }

	/// <summary>
	///     <para>
	///         Use this for the default implementation, if you want to use a custom mapper,
	///         refactor the list, and inline the mapping</para>
	/// </summary>
	public Func<object, IEnumerable<SelectableItemDisplayModel>> DisplayModelConversionMethod { get; set; }

	/// <summary>
	///     <para>Pass in the method for searching if it is provided</para>
	/// </summary>
	public Func<object, string, object> SearchMethod { get; set; }

	/// <summary>
	///     <para>
	///         Pass a method here if you want to perform additional definition while
	///         selecting, for example you want to set a value for your selected item
	///         first. if you want to auto pop out after selecting a value, set boolean to
	///         true.
	///     </para>
	/// </summary>
	public Action<int, object> GetSelectedItemMethod { get; set; }

	/// <summary>
	///     Used to pop out the list page after item selection depending on this value.
	///     True to pop out, false to stay on the page
	/// </summary>
	public bool ShouldPopOutAfterSelect { get; set; }

	/// <summary>
	///     Default one row list needs a title for the page, as basic implementation. you
	///     should or can change the value on the definition
	/// </summary>
	public string PageTitle { get; set; } = string.Empty;

	/// <summary>
	///     Currencies property needs project currency symbols for formatting
	/// </summary>
	public string ProjectCurrencySymbol { get; set; } = string.Empty;

	/// <summary>
	/// Defaults to Default when the caller does not set it.
	/// </summary>
	public DefaultOneRowListPageType PageType { get; set; } = DefaultOneRowListPageType.Default;

	/// <summary>
	///     True if the page header should show the search button
	/// </summary>
	public bool IsSearchEnabled { get; set; } = false;
}
