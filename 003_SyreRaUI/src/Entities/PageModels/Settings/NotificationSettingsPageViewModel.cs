/*
 * Drives a notification settings screen by loading the registered device and its push notification
 * settings, then filling bound properties for the pause switch, project filter and trigger type
 * names. The settings come from the persisted "PushNotificationSettings" copy when it is usable,
 * or from the settings service otherwise. That persisted copy is shared state: ReceiveData and the
 * toggle write it, reset removes it, and loading reads it. Sub-pages for trigger types and project
 * groups receive their data through NavigationHelper.SendDataToModel before navigation and return
 * choices through ReceiveData.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.Settings;

public class NotificationSettingsPageViewModel : NavigatingViewModel, INotificationSettingsPageViewModel
{
    #region Private Variables

    private readonly IProjectClientService _projectClientService;
    private readonly INotificationHelper _notificationHelper;
    private readonly IAuthService _authService;
    private readonly IPersistedDataWrapper _persistedDataWrapper;
    private readonly ISettingsService _settingsService;
    /// <summary>
    /// Read from the persisted "RegisteredMobileDevice" entry; null before the first load and after
    /// ClearModelData, in which case the toggle shows an error and reset does nothing.
    /// </summary>
    private MobileDeviceInformation? _deviceInfo;
    /// <summary>
    /// Fetched only when the project selector is allowed; GetProjectGroup searches it to resolve a
    /// ProjectGroup source.
    /// </summary>
    private List<ProjectGroup>? _projectGroups;
    private bool _areNotificationsActive;
    private bool _canFilterProjects;
    private bool _canToggleNotifications;
    private bool _hasDeviceToken;
    /// <summary>
    /// Working settings object, changed in place by ReceiveData and the toggle and then persisted.
    /// </summary>
    private DevicePushNotificationSettingsResult? _pushNotificationSettings;
    private string _selectedNotificationTriggerTypeNames;
    private string _selectedProjectGroupName;

    #endregion

    #region Bound Properties

    public bool HasDeviceToken
    {
        get => _hasDeviceToken;
        set => SetProperty(ref _hasDeviceToken, value);
    }

    public bool CanFilterProjects
    {
        get => _canFilterProjects;
        private set => SetProperty(ref _canFilterProjects, value);
    }

    public bool AreNotificationsActive
    {
        get => _areNotificationsActive;
        set => SetProperty(ref _areNotificationsActive, value);
    }

    public bool CanToggleNotifications
    {
        get => _canToggleNotifications;
        private set => SetProperty(ref _canToggleNotifications, value);
    }

    public string SelectedProjectGroupName
    {
        get => _selectedProjectGroupName;
        private set => SetProperty(ref _selectedProjectGroupName, value);
    }

    public string SelectedNotificationTriggerTypeNames
    {
        get => _selectedNotificationTriggerTypeNames;
        private set => SetProperty(ref _selectedNotificationTriggerTypeNames, value);
    }

    #endregion

    #region Commands

    public ICommand ToggleAreNotificationsActive { get; }

    public ICommand NavigateToProjectSettingsPage { get; }

    public ICommand NavigateToTypeSettingsPage { get; }

    public ICommand ResetNotificationSettings { get; }

    #endregion

    #region Returning from Sub-page Event Handlers

    public override void ReceiveData<T>(object? dataToReceive)
    {
        // Before this page loads (types chosen from a project's conversations), the choice goes to
        // the cached copy; with none cached it is dropped, the next read asking the server.
        _pushNotificationSettings ??= _persistedDataWrapper.GetObject<DevicePushNotificationSettingsResult?>("PushNotificationSettings", null);
        if (_pushNotificationSettings is null)
            return;

        switch(dataToReceive)
        {
            // The group id is only written when the group maps to the ProjectGroup source, so
            // choosing None or All keeps the earlier id; SelectedProjectGroupName is not refreshed
            // here.
            case ProjectGroup projectGroup:
                var notificationSourceType = projectGroup.ToNotificationSourceType();

                _pushNotificationSettings.NotificationSourceType = notificationSourceType;

                if(notificationSourceType == NotificationSourceType.ProjectGroup)
                    _pushNotificationSettings.NotificationProjectGroupId = projectGroup.ContractorProjectGroupId;

                break;
            case List<NotificationTriggerType> notificationTriggerTypes:
                _pushNotificationSettings.NotificationTriggerTypeList = notificationTriggerTypes;
                // The type names are refreshed at once, unlike the project group name.
                SelectedNotificationTriggerTypeNames = ConvertNotificationTriggerTypesToDescription(_pushNotificationSettings.NotificationTriggerTypeList);
                break;
        }

        // Persisted for every received value, including data that matched neither case.
        _persistedDataWrapper.PersistObject("PushNotificationSettings", _pushNotificationSettings);
    }

    #endregion

    #region Constructors

    public NotificationSettingsPageViewModel(IProjectClientService projectClientService,
        INotificationHelper notificationHelper,
        IAuthService authService,
        IPersistedDataWrapper persistedDataWrapper,
        ISettingsService settingsService,
        IAnalyticsService analytics,
        IMessageDialogService dialog,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analytics, dialog, userDataHelper, navigationHelper)
    {
        _projectClientService = projectClientService;
        _notificationHelper = notificationHelper;
        _authService = authService;
        _persistedDataWrapper = persistedDataWrapper;
        _settingsService = settingsService;

        // When a command parameter is given, it is cast to bool and used as the force-refresh
        // flag; null means no forced refresh.
        Load = BaseCommand.FromTask(async _ => await LoadDataAsync(ObjectExtensions.IsAssigned(_) && (bool) _!));
        Retry = BaseCommand.FromTask(async _ => await LoadDataAsync(ObjectExtensions.IsAssigned(_) && (bool) _!));
        NavigateToProjectSettingsPage = BaseCommand.FromTask(async _ => await NavigateToProjectSettingsPageAsync());
        NavigateToTypeSettingsPage = BaseCommand.FromTask(async _ => await NavigateToTypesSettingsPageAsync());
        ResetNotificationSettings = BaseCommand.FromTask(async _ => await ResetNotificationSettingsAsync());
        // The parameter must be the bool the switch is moving to.
        ToggleAreNotificationsActive = BaseCommand.FromTask(async _ => await ToggleAreNotificationsActiveAsync((bool) _!));
    }

    #endregion

    #region Loading

    private async Task LoadDataAsync(bool forceRefreshOfSettings = false)
    {
        // Computed once, so the device info, settings and project groups all use the same result
        // from the 300-second span.
        var needsRefresh = NeedsToRefresh(TimeSpan.FromSeconds(300));

        try
        {
            if (_deviceInfo.IsNull() || needsRefresh)
            {
                LoadCompleted = false;
                IsBusy = true;
                // The fallback object means later steps still have device info when nothing was
                // registered.
                _deviceInfo = _persistedDataWrapper.GetObject("RegisteredMobileDevice", new MobileDeviceInformation(null, MobileDeviceType.Unknown))!;
            }

            if (_pushNotificationSettings.IsNull() || needsRefresh || forceRefreshOfSettings)
            {
                LoadCompleted = false;
                IsBusy = true;

                var tempSettings = _persistedDataWrapper.GetObject<DevicePushNotificationSettingsResult?>("PushNotificationSettings", null);

                // A persisted copy whose user id or setting id is -1 is treated as unusable; for
                // example, a copy with NotificationSettingId -1 makes the service be asked
                // instead.
                _pushNotificationSettings = (tempSettings is null || tempSettings.CurrentUserId == -1 || tempSettings.NotificationSettingId == -1)
                    ? await _settingsService.GetPushNotificationSettings()
                    : tempSettings;
            }

            // Without settings or user info, the page shows an error and none of the bound
            // properties are filled.
            if (_pushNotificationSettings.IsNull() || UserInfo.IsNull())
                ShowErrorMessage();
            else
            {
                HasDeviceToken = _deviceInfo?.HasDeviceToken ?? false;

                // With no device token, loading ends here as completed, leaving the toggle, filter
                // and names untouched.
                if (!_hasDeviceToken)
                {
                    LastRefreshTime = DateTime.UtcNow;
                    LoadCompleted = true;

                    return;
                }

                CanToggleNotifications = true;

                var areNotificationsActive = !_pushNotificationSettings.NotificationPaused;

                // The switch shows on only when the settings are not paused and the platform still
                // allows notifications; if permission was revoked, it shows off while the stored
                // pause flag stays false.
                if (areNotificationsActive)
                    areNotificationsActive = await _notificationHelper.AreNotificationsPermittedAsync();

                AreNotificationsActive = areNotificationsActive;
                CanFilterProjects = !_pushNotificationSettings.HideProjectSelector;
                SelectedNotificationTriggerTypeNames = ConvertNotificationTriggerTypesToDescription(_pushNotificationSettings.NotificationTriggerTypeList);

                // An empty or null trigger list is shown as the name of
                // NotificationTriggerType.None.
                if (SelectedNotificationTriggerTypeNames.IsEmpty())
                    SelectedNotificationTriggerTypeNames = NotificationTriggerType.None.ToString();

                // When the project selector is hidden, project groups are neither fetched nor
                // resolved.
                if (!_canFilterProjects)
                {
                    LastRefreshTime = DateTime.UtcNow;
                    LoadCompleted = true;

                    return;
                }

                if (_projectGroups.IsNull() || needsRefresh)
                {
                    LoadCompleted = false;
                    IsBusy = true;
                    _projectGroups = await _projectClientService.GetProjectGroups();
                }

                // Empty when the source type has no matching group, for example when the stored id
                // is not in the fetched list.
                SelectedProjectGroupName = GetProjectGroup()?.ProjectGroupName ?? string.Empty;

                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
                LoadCompleted = true;
            }
        }
        catch (Exception e)
        {
            // Exceptions from any step go to the base handler; the finally clause clears IsBusy on
            // every path, including the early returns.
            ErrorHappened(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    #endregion

    #region Navigation

    private async Task NavigateToTypesSettingsPageAsync()
    {
        if (_pushNotificationSettings.IsNull())
            return;

        LogEvent("NavigateToSettingsTypes");

        // Bundles the settings, their trigger list and the current user type for the types page.
        var transfer = new TypesSettingsDataTransfer
        {
            NotificationSettings = _pushNotificationSettings,
            NotificationTriggerTypeList = _pushNotificationSettings!.NotificationTriggerTypeList,
            UserType = UserData.CurrentUserType
        };

        NavigationHelper.SendDataToModel<INotificationSettingsPageViewModel, ITypesSettingsPageViewModel>(transfer);
        await NavigationHelper.NavigateAsync<ITypesSettingsPageViewModel>(Navigation);
    }

    /// <summary>
    /// Nothing is checked first, so the transfer may carry null groups or a null selection when
    /// filtering was never loaded.
    /// </summary>
    private async Task NavigateToProjectSettingsPageAsync()
    {
        var projectGroup = GetProjectGroup();

        var transfer = new ProjectSettingsDataTransfer
        {
            ProjectGroups = _projectGroups,
            SelectedGroup = projectGroup
        };

        NavigationHelper.SendDataToModel<INotificationSettingsPageViewModel, IProjectSettingsPageViewModel>(transfer);
        await NavigationHelper.NavigateAsync<IProjectSettingsPageViewModel>(Navigation);

        // Logged only after navigation has been awaited.
        LogEvent("NavigateToSettingsProjectsPage");
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Each type is turned into text by TypesSettingsPageViewModel.ConvertTypeToDescription, and
    /// the results are joined with commas and no spaces, so two types give "A,B"; a null or empty
    /// list gives an empty string.
    /// </summary>
    private string ConvertNotificationTriggerTypesToDescription(List<NotificationTriggerType>? notificationTriggerTypes)
    {
        var triggerTypeDescriptions = string.Empty;

        if (notificationTriggerTypes is null || !notificationTriggerTypes.Any())
            return triggerTypeDescriptions;

        var notificationTriggerTypesAsStrings = notificationTriggerTypes
            .Select(TypesSettingsPageViewModel.ConvertTypeToDescription).ToList();

        triggerTypeDescriptions = string.Join(",", notificationTriggerTypesAsStrings);

        return triggerTypeDescriptions;
    }

    private async Task ToggleAreNotificationsActiveAsync(bool areNotificationsActive)
    {
        try
        {
            // Disabled for the whole operation so a second tap cannot overlap; the finally clause
            // re-enables it on every path.
            CanToggleNotifications = false;

            if (_pushNotificationSettings is null
                || _deviceInfo is null)
            {
                await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
                return;
            }

            // Permission is only requested when turning on without current permission; Granted,
            // Restricted and Limited let the change go ahead, and any other status leaves the
            // state unchanged.
            if (areNotificationsActive && !await _notificationHelper.AreNotificationsPermittedAsync())
            {
                var notificationPermission = await _notificationHelper.RequestPermissionAsync();

                switch (notificationPermission)
                {
                    case PermissionStatus.Granted:
                    case PermissionStatus.Restricted:
                    case PermissionStatus.Limited:
                        break;
                    default:
                        await DisplayMessage(GetTranslation("Notifications_Permission_Denied_Title"), GetTranslation("Notifications_Permission_Denied_Body"));
                        return;
                }
            }

            // Local state and the persisted copy change before any server call.
            AreNotificationsActive = areNotificationsActive;
            _pushNotificationSettings.NotificationPaused = !areNotificationsActive;
            _persistedDataWrapper.PersistObject("PushNotificationSettings", _pushNotificationSettings);

            // Turning off needs no device registration; the pause is still sent to the server
            // below.
            var registered = !AreNotificationsActive || await _authService.RegisterDevice(_deviceInfo.DeviceToken, _deviceInfo.DeviceType);

            // If registration fails, the message is shown and the new state already set above
            // stays in place.
            if (!registered)
            {
                await DisplayMessage(GetTranslation("PushNotificationErrorTitle"), GetTranslation("NotificationsDisabled"));
                return;
            }

            // If the server rejects the change, the bound property and the in-memory pause flag
            // are flipped back, but the copy persisted above is not rewritten here.
            if (!await _settingsService.UpdatePushNotificationSettings(_pushNotificationSettings.NotificationPaused))
            {
                AreNotificationsActive = !AreNotificationsActive;
                _pushNotificationSettings.NotificationPaused = !_pushNotificationSettings.NotificationPaused;
                await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
                return;
            }

            // Persisted again once the server has accepted the change.
            _persistedDataWrapper.PersistObject("PushNotificationSettings", _pushNotificationSettings);
        }
        finally
        {
            CanToggleNotifications = true;
        }
    }

    /// <summary>
    /// Returns with no message when there is no device info or the service reports failure.
    /// </summary>
    private async Task ResetNotificationSettingsAsync()
    {
        if (_deviceInfo.IsNull() || !await _settingsService.ResetNotificationSettings(_deviceInfo!))
            return;

        // Must run before the reload, because with no persisted copy the forced load asks the
        // settings service for fresh settings.
        _persistedDataWrapper.RemoveValue("PushNotificationSettings");

        LogEvent("ResetSettings", "Success");

        await LoadDataAsync(true);

        await DisplayMessage(GetTranslation("Success"), GetTranslation("NotificationSettingsReset"));
    }

    /// <summary>
    /// Dropping the device info and settings makes the next load read both again; project groups
    /// and CanToggleNotifications are kept.
    /// </summary>
    protected override Task ClearModelData()
    {
        _deviceInfo = null;
        _pushNotificationSettings = null;
        AreNotificationsActive = false;
        CanFilterProjects = false;
        HasDeviceToken = false;
        SelectedProjectGroupName = string.Empty;
        SelectedNotificationTriggerTypeNames = string.Empty;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Maps the source type to a group: None and All are built here with ids 0 and 1, and
    /// ProjectGroup is looked up by NotificationProjectGroupId in the loaded groups. The result is
    /// null when settings or groups are missing, when no group matches, or for any other source
    /// type.
    /// </summary>
    private ProjectGroup? GetProjectGroup()
    {
        return _pushNotificationSettings?.NotificationSourceType switch
        {
            NotificationSourceType.None => new ProjectGroup { ProjectGroupName = "None", ContractorProjectGroupId = 0 },
            NotificationSourceType.AllUserProjects => new ProjectGroup { ProjectGroupName = "All", ContractorProjectGroupId = 1 },
            NotificationSourceType.ProjectGroup => _projectGroups?.FirstOrDefault(x => x.ContractorProjectGroupId == _pushNotificationSettings?.NotificationProjectGroupId),
            _ => null
        };
    }

    #endregion
}
