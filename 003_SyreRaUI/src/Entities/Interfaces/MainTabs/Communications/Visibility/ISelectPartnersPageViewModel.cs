/*
 * Declares a searchable partner picker. Each UserInfo is wrapped in a selectable display model and
 * switched by a toggle command, with empty-state flags for no partners and for no search matches.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Responses.Authentication;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

public interface ISelectPartnersPageViewModel : INavigatingViewModel
{
    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchItems { get; }

    ICommand TogglePartnerSelection { get; }

    /// <summary>
    /// SelectableTypeDisplayModel&lt;UserInfo&gt; keeps the original UserInfo alongside its
    /// selection state, so the chosen users can be read back as the wrapped values.
    /// </summary>
    ObservableRangeCollection<SelectableTypeDisplayModel<UserInfo>> Partners { get; set; }

    bool ShowNoPartnersScreen { get; set; }
}
