/*
 * Backs a filter page where the user picks project phases and, for contractor users, at most one
 * project group. The Load command runs LoadDataAsync. It builds phase items from
 * PhaseConstants.PhasesList, marked from stored preferences, and for contractors fetches project
 * groups when NeedsToRefresh allows. SetupScreenDisplayValues then publishes both lists into
 * FilterGroups. AdjustFilters toggles a tapped item, writes the selection back to the preferences
 * helper and sends update messages to the projects and communications page models. The _phases and
 * _groups lists live across loads, so existing items are updated rather than re-added.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Components.DisplayModels;
using SyreRa.Components.Layouts;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects
{
    public sealed class ProjectsFilterPageViewModel : NavigatingViewModel, IProjectsFilterPageViewModel, INavigatingViewModel
    {
        private readonly List<SelectableItemDisplayModel> _groups;
        private readonly List<SelectableItemDisplayModel> _phases;
        /// <summary>
        /// These translated headers serve as grouping keys and as each item's GroupName.
        /// FilterSelectedAsync compares GroupName against them to tell phase items from group
        /// items.
        /// </summary>
        private readonly string _groupsHeader = GetTranslation("Groups");
        private readonly string _phasesHeader = GetTranslation("Phases");
        private readonly IPreferencesHelper _preferencesHelper;
        private readonly IProjectClientService _projectService;

        public ProjectsFilterPageViewModel(IProjectClientService projectService, IPreferencesHelper preferencesHelper,
            IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper,
            navigationHelper)
        {
            _preferencesHelper = preferencesHelper;
            _projectService = projectService;
            _groups = new List<SelectableItemDisplayModel>();
            _phases = new List<SelectableItemDisplayModel>();
            AdjustFilters = new Command(async m =>
                await FilterSelectedAsync((SelectableItemDisplayModel)m));
            FilterGroups = new ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>>();
            LoadCompleted = true;
            Load = new Command(async () => await LoadDataAsync());
        }
        
        /// <summary>
        /// Incoming navigation data is ignored; the page builds its state from preferences and the
        /// project service.
        /// </summary>
        public override object TransferredData
        {
            set { }
        }
        
        public ICommand AdjustFilters { get; }
        
        public ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> FilterGroups { get; }

        /// <summary>
        /// Only group items are dropped here. _phases is kept, so the next load refreshes phase
        /// selections in place instead of rebuilding them.
        /// </summary>
        protected override Task ClearModelData()
        {
            FilterGroups.Clear();
            _groups.Clear();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each branch applies its own selection rule. Afterwards the selected items from every
        /// grouping are saved to preferences and the other pages are notified.
        /// </summary>
        private async Task FilterSelectedAsync(SelectableItemDisplayModel model)
        {
            // The state is captured before any change, because the groups branch clears every item
            // first and then needs the tapped item's prior state.
            var existingState = model.IsSelected;

            if (model.GroupName == _phasesHeader)
            {
                var phasesGroup = FilterGroups.FirstOrDefault(g => g.Key == model.GroupName);

                // A change is refused when no other phase is selected. Example: with phases A, B
                // and C and only A selected, tapping A finds B and C unselected, so an error is
                // shown and A stays selected. A missing phase grouping also refuses the change,
                // through the ?? true.
                if (phasesGroup?.Items.Where(g => g.TypeId != model.TypeId).All(g => !g.IsSelected) ?? true)
                {
                    var title = GetTranslation("Default_Error_Title");
                    var message = GetTranslation("AtLeastOnePhase");
                    await DisplayMessage(title, message);
                    return;
                }

                model.IsSelected = !model.IsSelected;
            }

            if (model.GroupName == _groupsHeader)
            {
                var groupGroup = FilterGroups.FirstOrDefault(g => g.Key == model.GroupName);

                if (groupGroup.IsNull()) return;

                // Groups are single-select. All items are cleared, then the tapped one gets the
                // inverse of its earlier state, so tapping the selected group leaves no group
                // selected.
                groupGroup.Items.ForEach(i => i.IsSelected = false);
                groupGroup.Items.First(i => i.TypeId == model.TypeId).IsSelected = !existingState;
            }

            var selectedItems = FilterGroups.SelectMany(g => g.Items.Where(i => i.IsSelected)).ToList();

            // Phase TypeIds are stored as ProjectStatus values; the group filter stores the
            // selected TypeId, or 0 when none is selected.
            _preferencesHelper.ProjectStatusFilters = selectedItems.Where(m => m.GroupName == _phasesHeader)
                .Select(m => (ProjectStatus)m.TypeId)
                .ToList();
            _preferencesHelper.ProjectGroupFilter =
                selectedItems.FirstOrDefault(m => m.GroupName == _groupsHeader)?.TypeId ?? 0;

            // These messages are sent only after both preferences have been written.
            NavigationHelper.SendDataToModel<IProjectsFilterPageViewModel, IProjectsPageViewModel>("UpdateProjects");
            NavigationHelper.SendDataToModel<IProjectsFilterPageViewModel, ICommunicationsPageViewModel>(
                "UpdateCommunications");

            await Task.CompletedTask;
        }

        private async Task LoadDataAsync()
        {
            SelectableItemDisplayModel found;

            try
            {
                var existingPhases = _preferencesHelper.ProjectStatusFilters;
                foreach (var phase in PhaseConstants.PhasesList)
                {
                    // A phase that already has an item is reused, and only its selection is
                    // re-read from preferences.
                    if (_phases?.Any() == true && (found =
                            _phases.FirstOrDefault(p => p.TypeId == (int)phase)) is not null)
                    {
                        found.IsSelected = existingPhases.Contains((ProjectStatus)found.TypeId);
                        continue;
                    }

                    _phases?.Add(new SelectableItemDisplayModel
                    {
                        Description = GetTranslation(phase.ToString()),
                        GroupName = _phasesHeader,
                        IsSelected = existingPhases.Contains(phase),
                        TypeId = (int)phase
                    });
                }

                // Non-contractor users get only the phase grouping and never call the project
                // service.
                if (UserInfo.BelroVikUserType is not BelroVikUserTypes.Contractor)
                {
                    await SetupScreenDisplayValues();
                    return;
                }

                // When no refresh is due, the method ends without touching FilterGroups, so the
                // previously shown groupings remain.
                if (NeedsToRefresh(TimeSpan.FromMinutes(5)))
                {
                    IsBusy = true;

                    var groups = await _projectService.GetProjectGroups();

                    // The refresh time is recorded even when the result is empty, which delays the
                    // next fetch the same way.
                    LastRefreshTime = DateTime.UtcNow;

                    if (groups.IsEmpty())
                    {
                        await SetupScreenDisplayValues();

                        return;
                    }

                    // Only groups whose ContractorProjectGroupId is not yet present are added, so
                    // repeated refreshes do not duplicate items.
                    foreach (var group in groups.Where(group => !_groups.Any() || _groups.All(g => g.TypeId != group.ContractorProjectGroupId)))
                    {
                        _groups.Add(new SelectableItemDisplayModel
                        {
                            Description = group.ProjectGroupName,
                            GroupName = _groupsHeader,
                            IsSelected = false,
                            TypeId = group.ContractorProjectGroupId,
                        });
                    }

                    await SetupScreenDisplayValues();
                }
            }

            catch (Exception ex)
            {
                ErrorHappened(ex);
            }

            finally
            {
                // LoadCompleted is set and IsBusy cleared on every path, including early returns
                // and errors.
                LoadCompleted = true;
                IsBusy = false;
            }
        }

        private Task SetupScreenDisplayValues()
        {
            var filterGroup = new List<Grouping<string, SelectableItemDisplayModel>>();

            if (_phases.HasItems())
                filterGroup.Add(new Grouping<string, SelectableItemDisplayModel>(_phasesHeader, _phases));

            if (_groups.HasItems())
            {
                var existingGroupFilter = _preferencesHelper.ProjectGroupFilter;
                var foundOne = false;

                // Items matching the stored group id are marked selected, and others are left as
                // they are. If no item matches, the stored filter is reset to 0.
                foreach (var group in _groups.Where(group => group.TypeId == existingGroupFilter))
                {
                    group.IsSelected = true;
                    foundOne = true;
                }

                if (!foundOne)
                    _preferencesHelper.ProjectGroupFilter = 0;

                filterGroup.Add(new Grouping<string, SelectableItemDisplayModel>(_groupsHeader, _groups));
            }

            // FilterGroups is replaced only when at least one grouping exists; otherwise its
            // earlier contents stay.
            if (filterGroup.HasItems()) FilterGroups.ReplaceRange(filterGroup);

            return Task.CompletedTask;
        }

        /// <summary>
        /// This explicit interface member forwards to the base IsBusy property.
        /// </summary>
        bool INavigatingViewModel.IsBusy
        {
            get => IsBusy;
            set => IsBusy = value;
        }
    }
}
