/*
 * Event history contract: a title and a settable list of two-row display items.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

public interface IEventHistoryPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<DefaultTwoRowDisplayModel> EventHistoryDisplayList { get; set; }

    string PageTitle { get; set; }
}
