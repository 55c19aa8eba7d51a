/*
 * Hides the navigation bar when the environment-selector flag is on, and reruns the view model's
 * Load command when the app resumes.
 */
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;

namespace SyreRa.UI.Pages.DeadEnds;

public partial class ForceAppUpdatePage : BaseAppPage<IForceAppUpdatePageViewModel>, IAppStateAware
{
    public ForceAppUpdatePage()
    {
        InitializeComponent();

        if (Core.Entities.Constants.ClientConstants.IsEnvironmentSelectorVisible)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
    }

    public async Task OnResumeApplicationAsync()
    {
        // Checking CanExecute first means a resume skips Load while the command reports it cannot
        // run.
        if (Model.Load.CanExecute(null))
            Model.Load.Execute(null);
        await Task.CompletedTask;
    }

    public async Task OnSleepApplicationAsync()
    {
        // Sleep and start do no work and return an already-completed task.
        await Task.CompletedTask;
    }

    public async Task OnStartApplicationAsync()
    {
        await Task.CompletedTask;
    }
}
