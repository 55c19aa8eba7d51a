/*
 * Displays a list of project milestones that another page passes in, without fetching them itself.
 * TransferredData stores the list and points LocalStorageDocuments at the current project's
 * milestones document. Load copies the stored list into ProjectMileStones and sets offline or
 * maintenance banners from the app status. A value that is not a milestone list shows an error
 * message and keeps the previous list.
 */
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Projects;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;

public class ProjectMilestonesPageViewModel : NavigatingViewModel, IProjectMilestonesPageViewModel
{
    private List<ProjectMilestoneDisplayModel> _mileStones;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IAppStatusHelper _appStatusHelper;

    public ProjectMilestonesPageViewModel(IAppStatusHelper appStatusHelper, ICurrentProjectHelper currentProjectHelper)
        : base(null, null, null, null)
    {
        _currentProjectHelper = currentProjectHelper;
        Load = BaseCommand.FromTask(async () => await LoadDataAsync());
        // Holds a single empty entry until a milestone list is passed in.
        LocalStorageDocuments = [string.Empty];
        _appStatusHelper = appStatusHelper;
    }

    public override object TransferredData
    {
        set
        {
            if (value is not List<ProjectMilestoneDisplayModel> passedData)
            {
                ShowErrorMessage("Please check your connection or try again later.");
                return;
            }

            _mileStones = passedData;
            LocalStorageDocuments = [ProjectServiceRepoConstants.GetProjectMilestonesDocumentId(_currentProjectHelper.ProjectId)];
        }
    }

    public ObservableRangeCollection<ProjectMilestoneDisplayModel> ProjectMileStones { get; set; } = [];

    protected override Task ClearModelData()
    {
        ProjectMileStones.Clear();
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        try
        {
            IsBusy = true;
            LoadCompleted = false;

            // Any exception from the copy or the banner setup is shown as the connection message,
            // and LoadCompleted then stays false.
            ProjectMileStones.ReplaceRange(_mileStones);
            if (_appStatusHelper.IsOffline)
                HandleBannerProperties(BannerType.OfflineWithData);
            // The two checks are independent. When both are true, the maintenance banner is set
            // after the offline one.
            if (_appStatusHelper.IsSiteUnderMaintenance)
                HandleBannerProperties(BannerType.SiteUnderMaintenance);

            ShowErrorScreen = false;
            LoadCompleted = true;
        }
        catch (Exception)
        {
            ShowErrorMessage("Please check your connection or try again later.");
        }
        finally
        {
            // Runs on success and on failure, so the busy state always ends.
            IsBusy = false;
        }

        await Task.CompletedTask;
    }
}
