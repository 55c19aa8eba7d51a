/*
 * Contract for a page of budget actual entries: an observable list of display models, a decimal
 * total, the user's currency symbol, and commands to open one entry or back out when viewing
 * financials is refused.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
	public interface IBudgetActualsPageViewModel : INavigatingViewModel
	{
		ObservableRangeCollection<BudgetActualDisplayModel> Actuals { get; set; }
		ICommand NavigateToBudgetActualDetails { get; }
		string PageTitle { get; set; }
		ICommand PopOutWhenViewFinancialsPermissionDenied { get; }
		decimal TotalAmount { get; set; }
		string UserCurrencySymbol { get; }
	}
}
