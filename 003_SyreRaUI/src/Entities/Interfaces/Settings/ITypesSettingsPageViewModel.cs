/*
 * Contract for a navigable settings page view model that lists selectable notification trigger
 * types, with separate commands to toggle a type and to update the types.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Interfaces;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Settings;

public interface ITypesSettingsPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<SelectableItemDisplayModel> NotificationTriggerTypes { get; }

    ICommand ToggleType { get; }

    ICommand UpdateTypes { get; }
}
