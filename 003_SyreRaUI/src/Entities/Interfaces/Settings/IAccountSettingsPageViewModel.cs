/*
 * Defines a searchable page that lists selectable accounting settings, with a title and a command
 * that updates the chosen setting.
 */
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Settings
{
    public interface IAccountSettingsPageViewModel : ISyreRaSearchViewModel, INavigatingViewModel
    {
        ObservableRangeCollection<SelectableItemDisplayModel> SelectableItems { get; set; }
        ICommand UpdateSelectedAccountingSetting { get; }
        string PageTitle { get; set; }
    }
}
