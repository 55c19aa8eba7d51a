/*
 * Declares the project info page. It has title and subtitle text, two address lines and a project
 * location flag. Progress section flags sit with a milestone collection. A map is driven by a
 * MapSpan and a get-only list of custom pins, along with optional user info for clearing updates
 * and the current user type. There are commands for item selection and opening the map app.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.DisplayModels.Projects;
using Microsoft.Maui.Maps;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

public interface INewProjectInfoPageViewModel : INavigatingViewModel
{
    string PageTitle { get; set; }

    string? PageSubTitle { get; set; }

    /// <summary>
    /// HasProjectLocation is set apart from the pins and the map span, so the page can tell whether
    /// a location exists without looking at the map data.
    /// </summary>
    bool HasProjectLocation { get; set; }

    /// <summary>
    /// ShouldShowClearUpdatesUserInfo goes with the nullable ClearUpdatesUserInfo, so the view can
    /// hide that section when no user info is set.
    /// </summary>
    bool ShouldShowClearUpdatesUserInfo { get; set; }

    bool IsProgressSectionVisible { get; set; }

    bool IsFullProgressVisible { get; set; }

    /// <summary>
    /// This uses a plain ObservableCollection, not ObservableRangeCollection, so bulk changes raise
    /// one notification per item.
    /// </summary>
    ObservableCollection<ProjectMilestoneDisplayModel> ProjectMilestones { get; set; }

    string? Address1 { get; set; }

    string? Address2 { get; set; }

    ICommand ItemSelected { get; }

    ICommand NavigateToMapApp { get; }

    /// <summary>
    /// MapSpan from Microsoft.Maui.Maps gives a centre and extent. Setting the property tells the
    /// bound map which region to show.
    /// </summary>
    MapSpan MoveMapTo { get; set; }

    /// <summary>
    /// Get-only, so pins are added or cleared in place on the same collection instance.
    /// </summary>
    ObservableRangeCollection<CustomPinDisplayModel> Pins { get; }

    ProjectUserInfo? ClearUpdatesUserInfo { get; set; }

    UserType CurrentUserType { get; }
}
