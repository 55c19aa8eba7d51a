/*
 * Contract for editing a schedule task predecessor. It holds type and lag or lead choices from two
 * lists with their selections, a day count, the predecessor's name, dates and work days as text, a
 * title and subtitle, and commands to update or delete it.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks
{
    public interface INewEditScheduleTaskPredecessorPageViewModel : INavigatingViewModel
    {
        /// <summary>
        /// Days is an int while Workdays is a string, so one is numeric and the other is text.
        /// </summary>
        int Days { get; set; }
        ICommand DeletePredecessor { get; }
        bool IsDeletePredecessorButtonVisible { get; set; }
        ObservableRangeCollection<SelectableItemDisplayModel> PredecessorTypeList { get; set; }
        ObservableRangeCollection<SelectableItemDisplayModel> PredecessorLagLeadSource { get; set; }
        SelectableItemDisplayModel SelectedPredecessorType { get; set; }
        SelectableItemDisplayModel SelectedLagLeadType { get; set; }
        string PredecessorName { get; set; }
        string PredecessorDates { get; set; }
        string Workdays { get; set; }
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
        ICommand UpdatePredecessor { get; }
    }
}
