/*
 * Contract for a page of estimated hours: a title, a subtitle, original and revised totals as
 * preformatted strings, an observable list of per-item display models, and a command to open a
 * spec selection detail web view.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.Hours;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours
{
    public interface IBudgetEstimatedHoursPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
        string TotalOriginalHours { get; set; }
        string TotalRevisedHours { get; set; }
        ObservableRangeCollection<BudgetEstimatedHourDisplayModel> EstimatedHoursDisplayList { get; set; }
        ICommand NavigateToSpecSelectionDetailWebViewPage { get; }
    }
}
