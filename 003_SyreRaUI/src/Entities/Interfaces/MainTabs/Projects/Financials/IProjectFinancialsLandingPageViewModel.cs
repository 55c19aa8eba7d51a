/*
 * Contract for the financials landing page, which holds a list of tab view models, a title, a
 * subtitle, a landscape flag and a back-out command.
 */
using SyreRa.UI.Entities.ViewModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
    public interface IProjectFinancialsLandingPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
		/// <summary>
		/// Unlike its sibling page contracts, this command has a setter, so it can be replaced
		/// after construction.
		/// </summary>
		ICommand PopOutWhenViewFinancialsPermissionDenied { get; set; }
		ObservableRangeCollection<CustomTabViewModel> TabsList { get; set; }

        bool IsLandscapeMode { get; set; }
    }
}
