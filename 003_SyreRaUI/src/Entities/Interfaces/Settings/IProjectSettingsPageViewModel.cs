/*
 * Contract for a navigable settings page view model that lists selectable project groups and
 * offers a command to update the group.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Interfaces;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Settings;

public interface IProjectSettingsPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<SelectableItemDisplayModel> ProjectGroups { get; }

    ICommand UpdateGroup { get; }
}
