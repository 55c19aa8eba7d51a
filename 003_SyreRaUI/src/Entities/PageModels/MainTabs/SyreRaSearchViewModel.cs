/*
 * Base for search screens: it holds the search bar text and a no-matches flag, and wires three
 * commands to abstract hooks that each subclass supplies. Search hands the current bar text to
 * PerformSearchAsync, cancel empties the bar text and then calls CancelSearchAsync, and the filter
 * command goes straight to NavigateToFilterPageAsync. Clearing model data also empties the bar
 * text.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs;

public abstract class SyreRaSearchViewModel : NavigatingViewModel, ISyreRaSearchViewModel
{
    private bool _showNoMatchesFoundScreen;
    private string _searchBarText;
    
    protected SyreRaSearchViewModel(
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService, 
        IUserDataHelper userDataHelper, 
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Starts empty so a search run before any typing passes an empty string to the hook rather
        // than null.
        SearchBarText = string.Empty;
        // The commands wrap private bridge methods so the shared step (reading or clearing the bar
        // text) runs before the subclass hook.
        CancelSearch = BaseCommand.FromTask(() => CancelBaseSearchAsync());
        Search = BaseCommand.FromTask(() => PerformBaseSearchAsync());
        NavigateToFilterPage = BaseCommand.FromTask(() => NavigateToFilterPageAsync());

    }

    /// <summary>
    /// Plain auto-property, so unlike the two properties below it does not go through SetProperty.
    /// </summary>
    public bool CanPerformSearch { get; set; }

    public bool ShowNoMatchesFoundScreen
    {
        get => _showNoMatchesFoundScreen;
        set => SetProperty(ref _showNoMatchesFoundScreen, value);
    }

    public string SearchBarText
    {
        get => _searchBarText;
        set => SetProperty(ref _searchBarText, value);
    }

    public ICommand CancelSearch { get; }
    public ICommand Search { get; }
    public ICommand NavigateToFilterPage { get; set; }
    
    protected override Task ClearModelData()
    {
        SearchBarText = string.Empty;
        return Task.CompletedTask;
    }

    protected abstract Task PerformSearchAsync(string searchBarText);
    protected abstract Task CancelSearchAsync();
    protected abstract Task NavigateToFilterPageAsync();
    
    private async Task PerformBaseSearchAsync()
    {
        await PerformSearchAsync(SearchBarText);
    }
    
    private async Task CancelBaseSearchAsync()
    {
        // Cleared before the hook runs, so CancelSearchAsync already sees an empty bar.
        SearchBarText = string.Empty;
        await CancelSearchAsync();
    }
    
    /// <summary>
    /// Forwards to the base IsBusy, so callers using INavigatingViewModel read and write the same
    /// flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => this.IsBusy;
        set => this.IsBusy = value;
    }
}
