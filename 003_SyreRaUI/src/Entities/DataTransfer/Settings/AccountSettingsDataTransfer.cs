using System;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.Settings;

/// <summary>
/// Carries an accounting-settings selection and the callback that gets it back.
/// </summary>
public class AccountSettingsDataTransfer
{
	public SelectableItemDisplayModel ItemDisplay { get; set; }

	public AccountingSettingsType Type { get; set; }

	/// <summary>
	///     This value is used to identify whether this is for purchase order item or not.
	///     by default this value is false because the only important use case for this
	///     value is purchase order item selection
	/// </summary>
	public bool IsFromViewAddEditPurchaseOrderLineItemPage { get; set; }

	/// <summary>
	/// Receives this whole object, so the callback sees ItemDisplay together with Type.
	/// </summary>
	public Action<AccountSettingsDataTransfer> GetSelectedItemMethod { get; set; }
}
