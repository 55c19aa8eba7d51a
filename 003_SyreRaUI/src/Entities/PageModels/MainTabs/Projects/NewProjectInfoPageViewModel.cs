/*
 * Drives a project overview page for the project whose id arrives through TransferredData. Loading
 * fetches the project info and, for non-customer users on non-template projects, the milestone
 * tasks from the project repository. The results become address lines, one map pin with a visible
 * region, client and contact sections chosen by user type, and a milestone list sorted by
 * sequence. Load only runs when the refresh interval has passed. Retry forces a service fetch with
 * a one-second interval. A document status change reloads without the interval check. The loads
 * share _projectId, _projectInfo and the one-shot _shouldFetchDataFromServiceFirst flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Codes;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Overview;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.PageModels.Base;
namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects;

public class NewProjectInfoPageViewModel : NavigatingViewModel, INewProjectInfoPageViewModel
{

    private string _pageTitle;
    private string _pageSubTitle;       
   
    private bool _hasProjectLocation;
    private bool _shouldShowClients;
    private bool _shouldShowClearUpdatesUserInfo;
    private string _address1;
    private string _address2;
    private int _projectId;
    private List<ProjectUserInfo> _clients;
    private ProjectUserInfo _clearUpdatesUserInfo;   
    private bool _isProgressSectionVisible;
    private bool _isFullProgressVisible;
    private ProjectInfo _projectInfo;
    private ProjectMilestonesInfo _projectMileStoneInfo;
    /// <summary>
    /// Set only by RetryLoadDataAsync and cleared in the finally block of every internal load, so
    /// it affects exactly one load; both repository calls receive its negation as their third
    /// argument.
    /// </summary>
    private bool _shouldFetchDataFromServiceFirst;
   
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IProjectServiceRepository _projectServiceRepository;
    private readonly IAnalyticsService _analyticService;

    public NewProjectInfoPageViewModel(ICurrentProjectHelper currentProjectHelper, IProjectServiceRepository projectServiceRepository, IAnalyticsService analyticsService,
        IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;
        _projectServiceRepository = projectServiceRepository;
        _analyticService = analyticsService;
       
        // Load takes an object parameter: null means fetch from the service, false means skip the
        // interval check (see HandleDocumentStatusChanged).
        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(RetryLoadDataAsync);
        ItemSelected = BaseCommand.FromTask<ProjectUserInfo>(ItemSelectedAsync);
       
        Pins = new ObservableRangeCollection<CustomPinDisplayModel>();
        ProjectMilestones = new ObservableCollection<ProjectMilestoneDisplayModel>();
        // Starts as an empty instance, but ClearModelData sets it to null; SetUIElements reassigns
        // it for ClearUpdates and Owner users.
        ClearUpdatesUserInfo = new ProjectUserInfo();
        NavigateToMapApp = BaseCommand.FromTask(NavigateToMapAppAsync);
    }
    
    /// <summary>
    /// Resets display state and cached data but keeps _projectId and LastRefreshTime, so the next
    /// load still targets the same project and still honours the interval.
    /// </summary>
    protected override Task ClearModelData()
    {
        ProjectMilestones.Clear();
        HasProjectLocation = false;
        IsFullProgressVisible = false;
        IsProgressSectionVisible = false;
        Pins?.Clear();
        Address1 = string.Empty;
        Address2 = string.Empty;
        ClearUpdatesUserInfo = null;
        _projectInfo = null;
        _clients = null;

        return Task.CompletedTask;
    }
    
    #region INavigationViewModel

    public override object TransferredData
    {
        set
        {
            // Non-int values are ignored entirely, leaving the previous project id and titles in
            // place.
            if (value is not int projectId)
                return;

            PageSubTitle = _currentProjectHelper.ProjectName;
            PageTitle = GetTranslation("Overview");
            
            // A different project id resets the refresh timestamp to its minimum, so a recent load
            // of the previous project does not count toward this project's interval.
            if (_projectId != projectId)
                LastRefreshTime = DateTime.MinValue;
            
            _projectId = projectId;
            LocalStorageDocuments = new List<string> { ProjectServiceRepoConstants.GetProjectInfoDocumentId(projectId) };
        }
    }
    
    #endregion

    #region Properties

    public UserType CurrentUserType => UserData.CurrentUserType;

    public ObservableRangeCollection<CustomPinDisplayModel> Pins { get; set; }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }
    
    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => SetProperty(ref _pageSubTitle, value);
    }
    
    public string Address1
    {
        get => _address1;
        set => SetProperty(ref _address1, value);
    }

    public string Address2
    {
        get => _address2;
        set => SetProperty(ref _address2, value);
    }
    
    public bool HasProjectLocation
    {
        get => _hasProjectLocation;
        set => SetProperty(ref _hasProjectLocation, value);
    }

    public bool ShouldShowClients
    {
        get => _shouldShowClients;
        set => SetProperty(ref _shouldShowClients, value);
    }
    
    public bool ShouldShowClearUpdatesUserInfo
    {
        get => _shouldShowClearUpdatesUserInfo;
        set => SetProperty(ref _shouldShowClearUpdatesUserInfo, value);
    }
    
    public List<ProjectUserInfo> Clients
    {
        get => _clients;
        set => SetProperty(ref _clients, value);
    }

    public ProjectUserInfo ClearUpdatesUserInfo
    {
        get => _clearUpdatesUserInfo;
        set => SetProperty(ref _clearUpdatesUserInfo, value);
    }
    
    public bool IsProgressSectionVisible
    {
        get => _isProgressSectionVisible;
        set => SetProperty(ref _isProgressSectionVisible, value);
    }

    public bool IsFullProgressVisible
    {
        get => _isFullProgressVisible;
        set => SetProperty(ref _isFullProgressVisible, value);
    }
    
    public ICommand ItemSelected { get; }
    public ICommand NavigateToMapApp { get; }
    
    /// <summary>
    /// Plain auto-property with no change notification; CreatePins assigns it before the pin
    /// collection changes and before PinsReadyMessage is sent.
    /// </summary>
    public MapSpan MoveMapTo { get; set; }
    public ObservableCollection<ProjectMilestoneDisplayModel> ProjectMilestones { get; set; }

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
    
    #endregion
    
    #region Methods

    private async Task LoadDataAsync(object shouldFetchFromService)
    {
        IsBusy = true;
        LoadCompleted = false;
        // Uses a 300-second interval. A null parameter becomes true, and any non-null parameter
        // must be a bool for the cast. Exceptions are caught inside the internal load, so IsBusy
        // and LoadCompleted are always restored.
        await LoadDataInternalAsync(300, (bool)(shouldFetchFromService ?? true));
        IsBusy = false;
        LoadCompleted = true;
    }
    
    private async Task LoadDataInternalAsync(int secondsBetweenLoads, bool shouldFetchFromService)
    {
        try
        {
            // With shouldFetchFromService false the interval check is bypassed. Otherwise the load
            // runs only if NeedsToRefresh reports the interval has passed: 300 s for Load and 1 s
            // for Retry.
            if (!shouldFetchFromService || NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            {
                // if the client user type is Customer, no need to load the milestones into the widget
                if (UserData?.CurrentUserType != UserType.Customer)
                {
                    // Template projects clear and hide the milestone widget without calling the
                    // repository.
                    if (_currentProjectHelper.ProjectStatus == ProjectStatus.Template)
                        HideProjectMilestones();
                    else
                        await LoadProjectMilestonesAsync(shouldFetchFromService);
                }
                
                // Milestones are loaded before project info, so a milestone failure jumps to the
                // catch and leaves project info and the refresh time untouched.
                _projectInfo = await _projectServiceRepository.GetProjectInfo(_projectId, shouldFetchFromService, !_shouldFetchDataFromServiceFirst);
                
                SetUIElements();
                
                // Recorded only after both loads succeed, so a failed load leaves the old
                // timestamp and the next Load tries again.
                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
                
            }
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
        finally
        {
            // Runs on both success and failure, so after a Retry the flag never carries into a
            // later Load.
            _shouldFetchDataFromServiceFirst = false;
        }
    }
    
    private void SetUIElements()
    {
        if (_projectInfo.IsNull())
            return;

        // Any one of the five address fields being non-blank is enough to show the location
        // section and place the pin.
        if (!_projectInfo.StreetAddress1.IsBlank() ||
            !_projectInfo.StreetAddress2.IsBlank() ||
            !_projectInfo.City.IsBlank() ||
            !_projectInfo.State.IsBlank() ||
            !_projectInfo.Zip.IsBlank())
        {
            HasProjectLocation = true;
            // For example, "12 Main St" and "Unit 4" give "12 Main St, Unit 4". TrimEnd only
            // strips whitespace.
            Address1 = (_projectInfo.StreetAddress1 + ", " + _projectInfo.StreetAddress2).TrimEnd();
            // For example, City "Austin", State "TX" and a blank Zip give "Austin, TX"; TrimEnd
            // drops the space left before the missing zip.
            Address2 = $"{_projectInfo.City}, {_projectInfo.State} {_projectInfo.Zip}".TrimEnd();
            CreatePins();
        }
        else
        {
            HasProjectLocation = false;
        }

        // Only ClearUpdates and Owner users see clients and the contact card; every other user
        // type, and null user data, hides both.
        switch (UserData?.CurrentUserType)
        {
            case UserType.ClearUpdates:
            case UserType.Owner:
                Clients = _projectInfo.Clients;
                ClearUpdatesUserInfo = _projectInfo.ClearUpdatesUserInfo;
                ShouldShowClients = true;
                // The contact card is shown only when the project info actually carries that user
                // info.
                ShouldShowClearUpdatesUserInfo = !ClearUpdatesUserInfo.IsNull();
                break;
            default:
                ShouldShowClearUpdatesUserInfo = false;
                ShouldShowClients = false;
                break;
        }
    }

    private void CreatePins()
    {
        // Cleared first so that repeated loads replace the single pin instead of adding another
        // one.
        Pins.Clear();

        var marker = new[]
        {
            new CustomPinDisplayModel()
            {
                Address = Address1, Id = _currentProjectHelper.ProjectName, 
                Label = _currentProjectHelper.ProjectName, ImageSource = "ic_map_out.png",
                Position = new Position(Convert.ToDouble(_projectInfo.Latitude), Convert.ToDouble(_projectInfo.Longitude)),
                Type = (int)MapMarkerType.SinglePin
            }
        };

        MoveMapTo = GetVisibleRegion();
        Pins.AddRange(marker, NotifyCollectionChangedAction.Add);
        
        // Exactly one marker has just been added, so this check passes and the message, with a
        // null payload, is sent on every call.
        if (Pins.Any())
            WeakReferenceMessenger.Default.Send(new PinsReadyMessage(null));
    }

    private MapSpan GetVisibleRegion()
    {
        // Radius worked through: max(0.186, 0) × 1.05 = 0.1953 miles around the project
        // coordinates.
        double distance = 0.186;
        var location = new Location(Convert.ToDouble(_projectInfo.Latitude), Convert.ToDouble(_projectInfo.Longitude));
        distance = Math.Max(distance, 0) * 1.05;
        return MapSpan.FromCenterAndRadius(location, Distance.FromMiles(distance));
    }
    
    private async Task RetryLoadDataAsync()
    {
        // Clears the banner and error screen, then runs one service-first load with a 1-second
        // interval, so the interval check is passed unless a load succeeded within the last
        // second.
        HideBanner();
        ShowErrorScreen = false;
        LoadCompleted = false;
        IsBusy = true;
        _shouldFetchDataFromServiceFirst = true;
        await LoadDataInternalAsync(1, true);
        IsBusy = false;
    }
    
    public override void HandleDocumentStatusChanged(object status)
    {
        base.HandleDocumentStatusChanged(status);
        // Passes false, so the reload skips the interval check and does not request a service
        // fetch.
        if (Load.CanExecute(false))
            Load.Execute(false);
    }
    
    private async Task NavigateToMapAppAsync()
    {
        try
        {
            // Opens the device's map app at the project coordinates; any failure, including
            // missing project info, is logged and not shown to the user.
            await Microsoft.Maui.ApplicationModel.Map.OpenAsync(Convert.ToDouble(_projectInfo.Latitude), Convert.ToDouble(_projectInfo.Longitude));
        }
        catch (Exception ex)
        {
            _analyticService.LogException(ex);
        }
    }
    
    private async Task LoadProjectMilestonesAsync(bool shouldFetchFromService)
    {
        // Both flags are hidden before the await, so the previous project's progress is not shown
        // while the fetch is pending.
        IsProgressSectionVisible = IsFullProgressVisible = false;
        
        _projectMileStoneInfo = await _projectServiceRepository.GetProjectMilestoneTasks(_projectId, shouldFetchFromService, !_shouldFetchDataFromServiceFirst);
        ProjectMilestones.Clear();
        // The section needs the server flag and at least one published task; with an empty list it
        // stays hidden and the list stays cleared.
        IsProgressSectionVisible = _projectMileStoneInfo.IsProgressSectionVisible && _projectMileStoneInfo.PublishedTaskInfoList.Any();

        if (!IsProgressSectionVisible)
            return;
        
        // Must be set before GetProjectMilestonesList runs, because that method reads
        // IsFullProgressVisible to choose the percent text.
        IsFullProgressVisible = _projectMileStoneInfo.IsFullProgressVisible;
        ProjectMilestones.AddRange(GetProjectMilestonesList());
    }
    
    private void HideProjectMilestones()
    {
        ProjectMilestones.Clear();
        IsProgressSectionVisible = false;
    }
    
    
    private List<ProjectMilestoneDisplayModel> GetProjectMilestonesList()
    {
        // Tasks are ordered by SequenceNumber. With full progress visible, the text is the number
        // plus a percent sign (for example "45%"). Otherwise the text is a translated status word,
        // and the finish date uses the user's date format, falling back to month-day-year.
        return _projectMileStoneInfo.PublishedTaskInfoList.OrderBy(i => i.SequenceNumber).Select(i =>
            new ProjectMilestoneDisplayModel
            {
                Name = i.Name,
                PercentLiteral = IsFullProgressVisible ? $"{i.PercentComplete.ToString()}%" : ConvertPercentToStringLiteral(i.PercentComplete),
                PercentComplete = i.PercentComplete,
                FinishDate = ConvertToContractorDateFormat(i.FinishDate, UserInfo?.DateFormat ?? DateFormat.MonthDayYear),
                IsFullProgressSectionVisible = IsFullProgressVisible
            }).ToList();
    }
    
    private string ConvertPercentToStringLiteral(int percentage)
    {
        // Only the exact values 0 and 100 get their own text; for example 45, or any value outside
        // 0–100, reads as in progress.
        return percentage switch
        {
            0 => GetTranslation("MilestoneNotStarted"),
            100 => GetTranslation("MilestoneCompleteText"),
            _ => GetTranslation("MilestoneInProgressText")
        };
    }
    
    private string ConvertToContractorDateFormat(string date, DateFormat format)
    {
        // Both known formats expect the input as month/day/year with a 12-hour time and AM/PM
        // designator, and output either abbreviated month then day or day then month. Any other
        // format value yields the fixed text in the default arm, not a date.
        return format switch
        {
            DateFormat.MonthDayYear => GetParsedDateString(date, "M/d/yyyy h:mm:ss tt", "MMM dd"),
            DateFormat.DayMonthYear => GetParsedDateString(date, "M/d/yyyy h:mm:ss tt", "dd MMM"),
            _ => "MMM dd"
        };
    }

    private string GetParsedDateString(string dateString, string inputDateTimeFormat, string outputDateTimeFormat)
    {
        // Parsing uses the invariant culture and an exact pattern; null or non-matching input
        // yields an empty string instead of an exception.
        return DateTime.TryParseExact(dateString, inputDateTimeFormat, CultureInfo.InvariantCulture,
            DateTimeStyles.None, out var parsedDateTime) 
            ? parsedDateTime.ToString(outputDateTimeFormat, CultureInfo.InvariantCulture) 
            : string.Empty;
    }
    
    private async Task ItemSelectedAsync(ProjectUserInfo clientModel)
    {
        // Logs the selection, then hands the contact's UserOId to the contact details view model
        // before navigating, so that view model already has its id when the page opens.
        LogEvent("Contact Selected", "Contact ID", clientModel.UserOId.ToString());
        NavigationHelper.SendDataToModel<INewProjectInfoPageViewModel, IContactDetailsPageViewModel>(clientModel.UserOId, ParentPageKey.NewProjectInfoPage);
        await NavigationHelper.NavigateAsync<IContactDetailsPageViewModel>(Navigation, ParentPageKey.NewProjectInfoPage);
    }
    #endregion 
}
