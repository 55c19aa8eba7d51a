using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.DeviceManager;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using Microsoft.Extensions.Logging;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTasksPage
{
    /// <summary>
    /// Logger, view model and device state manager go straight to the base page; the XAML binds
    /// everything through its Model property.
    /// </summary>
    public NewScheduleTasksPage(ILogger<NewScheduleTasksPage> logger, INewScheduleTasksPageViewModel viewModel, IDeviceStateManager deviceStateManager)
        : base(logger, viewModel, deviceStateManager)
    {
        // Must run before any binding.
        InitializeComponent();
    }

    protected override void OnAppeared()
    {
        base.OnAppeared();
    }
}
