/*
 * A page model with no data of its own: loading only marks the page as finished, and its one
 * action opens the add/edit selection page on the current navigation stack.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class AddSelectionItemOptionsPageViewModel : NavigatingViewModel, IAddSelectionItemOptionsPageViewModel
{
    /// <summary>
    /// Load and Retry share one command, so a retry runs the same no-op load as the first load.
    /// </summary>
    public AddSelectionItemOptionsPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService,
                                                IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        //Commands.
        Load = Retry = BaseCommand.FromTask(LoadDataAsync);
        NavigateToAddEditSelectionPage = BaseCommand.FromTask(NavigateToAddEditSelectionPageAsync);
    }

    #region Commands

    public ICommand NavigateToAddEditSelectionPage { get; }

    #endregion

    #region Private Methods

    private async Task LoadDataAsync()
    {
        // Nothing is fetched, so the busy flag is cleared and the page is marked loaded straight
        // away, with no busy phase.
        IsBusy = false;
        LoadCompleted = true;

        await Task.CompletedTask;
    }

    protected override async Task ClearModelData() => await Task.CompletedTask;

    private async Task NavigateToAddEditSelectionPageAsync()
    {
        // No data is passed to the next page.
        await NavigationHelper.NavigateAsync<IAddEditSelectionPageViewModel>(Navigation);
    }

    #endregion

    /// <summary>
    /// Explicit interface member that exposes the base IsBusy, so reads and writes through
    /// INavigatingViewModel reach the same flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
