/*
 * Declares the add-or-edit opportunity form for a contact. It binds a get-only
 * ContactOpportunityDisplayModel and five get-only pick lists of selectable items for lead stages,
 * ratings, sources, project types and active users. It also has currency and date format strings,
 * a project info flag and a save command.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

public interface IAddEditOpportunityPageViewModel : INavigatingViewModel
{
    bool IsProjectInfoAvailable { get; set; }

    /// <summary>
    /// Both formatting strings are nullable and get-only, so the view must cope with them being
    /// absent.
    /// </summary>
    string? CurrencySymbol { get; }

    string? DateFormat { get; }

    /// <summary>
    /// Get-only, so edits happen on the members of the existing model rather than by replacing it.
    /// </summary>
    ContactOpportunityDisplayModel SelectedOpportunity { get; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadStages { get; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadRatings { get; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadSources { get; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableProjectTypes { get; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableActiveUsers { get; }

    ICommand UpdateOpportunity { get; }
}
