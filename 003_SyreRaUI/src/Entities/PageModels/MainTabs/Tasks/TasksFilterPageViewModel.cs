/*
 * View model for a task filter page that offers two groups of single-choice options, due date and
 * assignee, and saves the user's pick. Load fetches assignees from the tasks service, pins "Me"
 * and "All or None" above the alphabetical list and fills TaskItemsFilterDisplayList, marking the
 * options that match the filters handed in through TransferredData. Tapping an option runs
 * PersistTaskFilter, which stores it under a key for its group and moves the selection mark within
 * that group. The fetched assignee list stays cached in _taskAssigneeList until the refresh
 * interval passes, a load fails or ClearModelData runs, and PersistTaskFilter reads that cache to
 * find the assignee object it stores.
 */
using System.Windows.Input;
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Tasks;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Tasks;

public class TasksFilterPageViewModel : NavigatingViewModel, ITasksFilterPageViewModel
{
    /// <summary>
    /// These names are both the grouping keys and the GroupName stamped on every item, and
    /// PersistTaskFilterAsync and UpdateSelectedFilterItem match on them, so any change must hold
    /// in all three places.
    /// </summary>
    const string AssigneeFilterGroupName = "Assignee";
    const string DueDateFilterGroupName = "Due Date";
    
    readonly IPersistedDataWrapper _persistedDataHelper;
    
    /// <summary>
    /// Set through TransferredData and read only while the display items are built, to decide which
    /// option starts out selected.
    /// </summary>
    TaskAssigneeFilterItem _persistedTaskAssigneeFilter;
    TaskItemDueDateFilterType _persistedTaskDueDateFilter;
        
    /// <summary>
    /// Null means "not loaded", which forces a fetch on the next Load.
    /// </summary>
    List<TaskAssigneeFilterItem> _taskAssigneeList;

    readonly ITasksService _tasksService;
    readonly IMapper _mapper;

    public TasksFilterPageViewModel(
            ITasksService tasksService,
            IPersistedDataWrapper persistedDataHelper,
            IAnalyticsService analyticsService,
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper,
            IMapper mapper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _mapper = mapper;
        _tasksService = tasksService;
        _persistedDataHelper = persistedDataHelper;

        TaskItemsFilterDisplayList = [];

        Load = BaseCommand.FromTask(async () => await LoadDataAsync());

        // The command parameter is cast straight to SelectableItemDisplayModel, so the view must
        // bind the tapped item itself.
        PersistTaskFilter = BaseCommand.FromTask<object>(async (filterItem) => await PersistTaskFilterAsync((SelectableItemDisplayModel)filterItem));
        DoneFilter = BaseCommand.FromTask(async () => await NavigationHelper.PopAsync(Navigation, false));
    }
    
    public override object TransferredData
    {
        set
        {
            // Data of any other type is ignored and the previous filter values are kept.
            if (value is not TaskFilterItemDataTransfer taskFilterItemDataTransfer)
            {
                return;
            }
            
            _persistedTaskDueDateFilter = taskFilterItemDataTransfer.DueDateFilterType;
            _persistedTaskAssigneeFilter = taskFilterItemDataTransfer.AssigneeFilter;
        }
    }


    public ICommand PersistTaskFilter { get; }
    public ICommand DoneFilter { get; }

    public ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> TaskItemsFilterDisplayList { get; set; }

    protected override Task ClearModelData()
    {
        // Dropping the cache to null makes the next Load fetch again instead of waiting for the
        // refresh interval.
        _taskAssigneeList?.Clear();
        _taskAssigneeList = null;

        ShowErrorScreen = false;
        TaskItemsFilterDisplayList.Clear();

        return Task.CompletedTask;
    }
    
    async Task LoadDataAsync()
    {
        // LoadDataInternalAsync catches its own exceptions, so the busy and completion flags are
        // reset even when the fetch fails.
        LoadCompleted = false;
        IsBusy = true;   
        
        // The value is read as seconds, so a cached list is reused for up to five minutes.
        await LoadDataInternalAsync(300);

        LoadCompleted = true;
        IsBusy = false;    
    }
    
    async Task LoadDataInternalAsync(int secondsBetweenLoads)
    {
        try
        {
            // A fetch happens when nothing is cached or when NeedsToRefresh returns true for the
            // given span. Otherwise the existing display list is left as it is.
            if (_taskAssigneeList.IsNull() || NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            {
                _taskAssigneeList = await _tasksService.GetTaskAssigneeFilterItems();
                
                await FormatTaskAssigneeResponseForDisplay();

                // Clearing first keeps repeated refreshes from stacking duplicate groups. Adding
                // the due date group first places it above the assignee group.
                TaskItemsFilterDisplayList.Clear();
                
                TaskItemsFilterDisplayList.Add(new Grouping<string, SelectableItemDisplayModel>(DueDateFilterGroupName, await GetDueDateFilterItemsForDisplay()));
                TaskItemsFilterDisplayList.Add(new Grouping<string, SelectableItemDisplayModel>(AssigneeFilterGroupName, await GetAssigneeFilterItemsForDisplay(_taskAssigneeList)));
                
                // This is set only after both groups are built, so a failed load never counts as a
                // refresh.
                LastRefreshTime = DateTime.UtcNow;  
            }
        }
        catch (Exception e)
        {
            // Discarding a possibly reordered or partial list makes the next Load retry the fetch.
            _taskAssigneeList = null;
            ErrorHappened(e);
        }     
        
        await Task.CompletedTask;                
    }

    
    async Task FormatTaskAssigneeResponseForDisplay()
    {
        // Sorting comes before the pinned inserts so they stay on top. For example, fetched
        // [Zoe(7), Bob(5, current user), Amy(3)] sorts to [Amy, Bob, Zoe], loses 5, and ends as
        // [Me(5), All or None(-1), Amy, Zoe].
        _taskAssigneeList = _taskAssigneeList.OrderBy(assignee => assignee.ItemText).ToList();

        // Remove current user, since we will be showing at the top of the list
        _taskAssigneeList.RemoveAll(assignee => assignee.ItemId == UserData.UserId);
        
        // Show a constant "Me" filter option for current user tasks to be shown
        _taskAssigneeList.Insert(0, new TaskAssigneeFilterItem { ItemId = UserData.UserId, ItemText = "Me", AssigneeUserType = UserType.None });
        
        // Constant / fake assignee list item used to return all tasks (effectively removing the assigned filter)
        _taskAssigneeList.Insert(1, new TaskAssigneeFilterItem { ItemId = -1, ItemText = "All or None" });
        
        await Task.CompletedTask;
    }

    async Task<List<SelectableItemDisplayModel>> GetAssigneeFilterItemsForDisplay(List<TaskAssigneeFilterItem> assigneeList)
    {
        await Task.Delay(0);
        
        // An assignee is marked selected when its ItemId equals the persisted assignee's ItemId.
        // PersistTaskFilterAsync later matches ItemId against the display item's TypeId.
        var assigneeListToReturn = assigneeList
                .Select(assignee => assignee.ConvertToDisplayModel(_mapper, AssigneeFilterGroupName, assignee.ItemId == _persistedTaskAssigneeFilter.ItemId))
                .ToList();
        
        return assigneeListToReturn;
    }

    async Task<List<SelectableItemDisplayModel>> GetDueDateFilterItemsForDisplay()
    {
        await Task.Delay(0);
        
        // Due date values need to map to: TaskItemDueDateFilterType
        var overdueString = TranslateExtension.GetValue("Overdue", false, false);
        var todayString = TranslateExtension.GetValue("Today", false, false);
        var tomorrowString = TranslateExtension.GetValue("Tomorrow", false, false);
        var nextString = TranslateExtension.GetValue("Next", false, false);
        var daysString = TranslateExtension.GetValue("Days", false, false);
        
        var dueDateFilterList = new List<SelectableItemDisplayModel>
        {
            new ()
            {
                // The TypeIds are compared with the persisted TaskItemDueDateFilterType as
                // integers, so they must match that enum's values. The list order is the display
                // order, not the numeric order.
                TypeId = 1,
                Description = $"{overdueString} & {todayString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 0,
                Description = $"{overdueString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 2,
                Description = $"{todayString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 3,
                Description = $"{tomorrowString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 4,
                Description = $"{nextString} 7 {daysString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 5,
                Description = $"{overdueString} & {nextString} 7 {daysString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 11,
                Description = $"{nextString} 90 {daysString}",
                GroupName = DueDateFilterGroupName
            },
            new ()
            {
                TypeId = 12,
                Description = $"{overdueString} & {nextString} 90 {daysString}",
                GroupName = DueDateFilterGroupName
            }
        };
         
        // When the persisted value has no matching TypeId, no due date option starts out selected.
        var currentPersistedDueDateFilter = dueDateFilterList.FirstOrDefault(dueDateFilterItem => dueDateFilterItem.TypeId == (int)_persistedTaskDueDateFilter);
        
        if (currentPersistedDueDateFilter is not null)
        {
            currentPersistedDueDateFilter.IsSelected = true;
        }
        
        return dueDateFilterList;
    }
    
    async Task PersistTaskFilterAsync(SelectableItemDisplayModel filterItem)
    {
        // A group name matching neither constant persists nothing, but the selection mark is still
        // updated below.
        switch (filterItem.GroupName)
        {
            case DueDateFilterGroupName:
                // The due date group stores the display item itself, while the assignee group
                // stores the matching cached TaskAssigneeFilterItem. FirstOrDefault yields null
                // when no ItemId matches.
                _persistedDataHelper.RemoveValue("TaskDueDateFilterV2");
                _persistedDataHelper.PersistObject("TaskDueDateFilterV2", filterItem);
                break;
            case AssigneeFilterGroupName:
                _persistedDataHelper.RemoveValue("TaskAssigneeFilter");
                _persistedDataHelper.PersistObject("TaskAssigneeFilter", _taskAssigneeList.FirstOrDefault(assignee => assignee.ItemId == filterItem.TypeId));
                break;   
        }
        
        await UpdateSelectedFilterItem(filterItem);
        
        await Task.CompletedTask;
    }

    /// <summary>
    /// Gives single selection within one group: every item there with the chosen TypeId is set
    /// selected and the rest are cleared, while the other group is untouched. For example, picking
    /// "Today" (2) clears "Overdue &amp; Today" (1).
    /// </summary>
    async Task UpdateSelectedFilterItem(SelectableItemDisplayModel selectedFilterItem)
    {
        var selectedFilterItemList =
            TaskItemsFilterDisplayList.FirstOrDefault(filterList => filterList.Key == selectedFilterItem.GroupName)?.Items.ToList();
        
        if (selectedFilterItemList is not null)
        {
            foreach (var filterItem in selectedFilterItemList)
            {
                filterItem.IsSelected = filterItem.TypeId == selectedFilterItem.TypeId;
            }
        }
        
        await Task.CompletedTask;        
    }
    
    /// <summary>
    /// The explicit interface member forwards to the inherited IsBusy, so both views of the flag
    /// share one value.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
