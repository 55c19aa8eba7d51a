/*
 * Contract for one budgeted hour's detail page: estimated, worked and remaining hours as decimals,
 * notes, a title, and commands to save the entry or return to estimated hours.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours
{
    public interface IBudgetedHourDetailsPageViewModel : INavigatingViewModel
    {
        decimal EstimatedHours { get; set; }
        decimal WorkedHours { get; set; }
        decimal RemainingHours { get; set; }
        string Notes { get; set; }
        string PageTitle { get; set; }
        ICommand NavigateToBudgetEstimatedHoursPage { get; }
        ICommand UpdateBudgetHour { get; }
    }
}
