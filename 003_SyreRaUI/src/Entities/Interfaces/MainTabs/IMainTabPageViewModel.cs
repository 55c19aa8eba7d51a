/*
 * Declares the tabbed shell's state. It has a get-only default tab position, a list of tab names,
 * a command to update the position, an optional single-project info with a matching flag, and a
 * list of extra item names.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs;

public interface IMainTabPageViewModel : INavigatingViewModel
{
    /// <summary>
    /// DefaultPosition is get-only, so bindings go through UpdateDefaultPosition to change it
    /// rather than writing the int.
    /// </summary>
    int DefaultPosition { get; }

    /// <summary>
    /// Nullable, so a consumer should check IsASingleProjectClient or null before reading project
    /// details.
    /// </summary>
    ProjectBasicInfo? SingleProjectInfo { get; }

    ObservableRangeCollection<string> TabPageNames { get; }

    ICommand UpdateDefaultPosition { get; }

    bool IsASingleProjectClient { get; }

    List<string> MoreItems { get; }
}
