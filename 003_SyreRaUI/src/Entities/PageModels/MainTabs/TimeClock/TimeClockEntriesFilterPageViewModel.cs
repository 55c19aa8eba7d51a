/*
 * Shows the entry filters it is handed as grouped rows and returns the one tapped. TransferredData
 * supplies the list, Load groups it into EmployeesList, and EmployeeSelected marks the choice,
 * sends it to ITimeClockEntriesViewModel and closes the page.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

/// <summary>
/// Lists the entries filters the entries tab sends ("My Entries", "All Team Members", then each
/// employee), grouped by their GroupName; the chosen one goes back to the entries tab.
/// </summary>
public class TimeClockEntriesFilterPageViewModel : NavigatingViewModel, ITimeClockEntriesFilterPageViewModel
{
    private List<SelectableItemDisplayModel> _employees = [];
    private ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> _employeesList = [];

    public TimeClockEntriesFilterPageViewModel(IAnalyticsService analytics, IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper)
        : base(analytics, null, userDataHelper, navigationHelper)
    {
        Load = BaseCommand.FromAction(_ => LoadEmployees(), null);
        // The command parameter must be a SelectableItemDisplayModel; anything else fails the cast
        // before SelectEmployeeAsync runs.
        EmployeeSelected = BaseCommand.FromTask<object>(async item => await SelectEmployeeAsync((SelectableItemDisplayModel)item));
    }

    public override object TransferredData
    {
        // Anything but a list of these display models becomes an empty list, so Load then shows no
        // rows.
        set => _employees = value as List<SelectableItemDisplayModel> ?? [];
    }

    public ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> EmployeesList
    {
        get => _employeesList;
        set => SetProperty(ref _employeesList, value);
    }

    public ICommand EmployeeSelected { get; }

    protected override Task ClearModelData()
    {
        EmployeesList.Clear();
        return Task.CompletedTask;
    }

    private void LoadEmployees()
    {
        // GroupBy keeps groups in the order their names first appear, and items in list order.
        // GroupNames A, B, A give group A with two rows, then group B with one.
        EmployeesList = new ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>>(
            _employees.GroupBy(e => e.GroupName).Select(g => new Grouping<string, SelectableItemDisplayModel>(g.Key, g)));
        LoadCompleted = true;
    }

    private async Task SelectEmployeeAsync(SelectableItemDisplayModel employee)
    {
        // Only the tapped item is left selected. The flags change on the items of the handed-over
        // list itself, and the choice is sent before the pop.
        _employees.ForEach(e => e.IsSelected = e == employee);
        NavigationHelper.SendDataToModel<ITimeClockEntriesFilterPageViewModel, ITimeClockEntriesViewModel>(employee);
        await NavigationHelper.PopAsync(Navigation);
    }
}
