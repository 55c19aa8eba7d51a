/*
 * Declares the project overview page. It has a menu of MenuItemModel entries with a navigation
 * command, optional basic project info, an optional cover photo Uri with a visibility flag, a
 * client flag, refresh, and flags for the no-projects and menu views.
 */
using System;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

public interface IProjectOverviewPageViewModel : INavigatingViewModel
{
    bool IsProjectCoverPhotoVisible { get; set; }

    ICommand NavigateToProjectFeature { get; }

    ObservableRangeCollection<MenuItemModel> MenuItems { get; }

    /// <summary>
    /// Nullable and get-only, so the view has to handle a missing project, and ShowNoProjectsView
    /// is there for that state.
    /// </summary>
    ProjectBasicInfo? ProjectBasicInfo { get; }

    Uri? ProjectCoverPhotoUri { get; set; }

    ICommand RefreshProjectData { get; }

    bool UserIsClient { get; }

    bool ShowNoProjectsView { get; set; }

    bool ShowMenuItemsView { get; set; }
}
