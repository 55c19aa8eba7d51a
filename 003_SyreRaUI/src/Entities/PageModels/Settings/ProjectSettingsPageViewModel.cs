/*
 * Lets the user pick one project group for push notifications. ReceiveData builds a list from two
 * fixed entries, "None" (id 0) and "All" (id 1), followed by the groups in the transfer, mirrors
 * it into display models and marks the transfer's selected group, or "All" when nothing matches.
 * UpdateGroup maps the tapped row's id back to a stored group, saves it through the settings
 * service, sends it to the notification settings model and pops the page.
 */
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
// ReSharper disable All

namespace SyreRa.UI.Entities.PageModels.Settings;

public class ProjectSettingsPageViewModel : NavigatingViewModel, IProjectSettingsPageViewModel
{
    /// <summary>
    /// Source list kept beside the display rows so a row's TypeId can be mapped back to the full
    /// ProjectGroup when saving.
    /// </summary>
    private readonly List<ProjectGroup> _projectGroups;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// Only the navigation helper is handed to the base; the analytics, dialog and user data
    /// arguments are null here.
    /// </summary>
    public ProjectSettingsPageViewModel(
        ISettingsService settingsService,
        INavigationHelper navigationHelper) : base(null, null, null, navigationHelper)
    {
        _projectGroups = new List<ProjectGroup>();
        _settingsService = settingsService;
        ProjectGroups = new ObservableRangeCollection<SelectableItemDisplayModel>();

        Load = BaseCommand.FromTask((_) => LoadDataAsync());
        Retry = BaseCommand.FromTask((_) => RetryAsync());
        UpdateGroup = BaseCommand.FromTask(o => UpdateGroupAsync((SelectableItemDisplayModel)o));
    }

    public ObservableRangeCollection<SelectableItemDisplayModel> ProjectGroups { get; }
    public ICommand UpdateGroup { get; }
    
    public override void ReceiveData<T>(object dataToReceive)
    {
        // Any other payload type is ignored, leaving both lists as they were.
        if (dataToReceive is not ProjectSettingsDataTransfer transfer) return;

        _projectGroups.Clear();
        _projectGroups.AddRange(new[]
        {
            new ProjectGroup { ProjectGroupName = "None", ContractorProjectGroupId = 0 },
            new ProjectGroup { ProjectGroupName = "All", ContractorProjectGroupId = 1 }
        });
        _projectGroups.AddRange(transfer.ProjectGroups);

        ProjectGroups.Clear();
        ProjectGroups.AddRange(_projectGroups.Select(ConvertToDisplayModel));

        // TypeId holds ContractorProjectGroupId. A null SelectedGroup compares against null and
        // matches nothing, so the "All" fallback applies; a selected id of 0 marks the fixed
        // "None" row.
        var selected = ProjectGroups.FirstOrDefault(p => p.TypeId == transfer.SelectedGroup?.ContractorProjectGroupId);
        if (selected.IsNull())
        {
            // The fixed "All" entry added above guarantees First finds a row here.
            ProjectGroups.First(p => p.Description == "All").IsSelected = true;
        }
        else
        {
            selected.IsSelected = true;
        }
    }

    protected override Task ClearModelData()
    {
        _projectGroups.Clear();
        ProjectGroups.Clear();
        return Task.CompletedTask;
    }

    private static SelectableItemDisplayModel ConvertToDisplayModel(ProjectGroup group)
    {
        return new SelectableItemDisplayModel
        {
            Description = group.ProjectGroupName,
            GroupName = "",
            TypeId = group.ContractorProjectGroupId
        };
    }

    private async Task LoadDataAsync()
    {
        // No fetching happens: the data arrives through ReceiveData, so loading only sets the
        // finished, busy and error flags.
        LoadCompleted = true;
        IsBusy = false;
        ShowErrorScreen = false;
        await Task.CompletedTask;
    }

    private async Task RetryAsync()
    {
        await Task.CompletedTask;
    }

    private async Task UpdateGroupAsync(SelectableItemDisplayModel selectableItemDisplayModel)
    {
        try
        {
            // FirstOrDefault returns the earliest match, so a transfer group sharing id 0 or 1
            // resolves to the fixed entry instead.
            var group = _projectGroups.FirstOrDefault(p => p.ContractorProjectGroupId == selectableItemDisplayModel.TypeId);
            if (!group.IsNull())
            {
                // The send and page pop only run if the save does not throw; an exception is
                // logged and the user stays on the page.
                await _settingsService.UpdatePushNotificationProjectGroup(group!);
                NavigationHelper.SendDataToModel<IProjectSettingsPageViewModel, INotificationSettingsPageViewModel>(group);
                await NavigationHelper.PopAsync(Navigation, false);
            }
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    bool INavigatingViewModel.IsBusy
    {
        get => this.IsBusy;
        set => this.IsBusy = value;
    }
}
