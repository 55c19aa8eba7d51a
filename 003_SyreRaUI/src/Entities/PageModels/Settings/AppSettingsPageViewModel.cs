/*
 * Drives the settings page, which is titled "More" when it gets a non-empty list of extra pages.
 * LoadDataAsync fetches branding through the settings service, caches it and fetches it again once
 * the refresh interval has passed, then combines it with the user info and UserData from the base
 * class to fill the profile fields and to set which entries are visible. The Contacts and
 * Performance entries depend on the page list set through TransferredData, so that list must be in
 * place before Load runs for them to appear. ClearModelData resets the cached state, so the next
 * load fetches everything again. The commands either navigate through NavigationHelper or open
 * external addresses on the device.
 */
using System.Windows.Input;

using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Auth;

namespace SyreRa.UI.Entities.PageModels.Settings;

public class AppSettingsPageViewModel : BaseAuthViewModel, IAppSettingsPageViewModel, INavigatingViewModel
{
    private readonly IAuthService _authService;
    private readonly IDevice _device;
    private readonly ILauncherShortcut _launcher;
    private readonly ISettingsService _settingsService;
    private readonly IVersionHelper _versionHelper;
    /// <summary>
    /// Cached branding result; null means it has not been loaded yet. It gates both the load and
    /// AddToHomeScreenAsync.
    /// </summary>
    private BrandingSettingsResult _brandingSettings;
    private bool _isAddToHomeScreenVisible;
    private string _userDisplayName;
    private string _userImagePlaceHolderText;
    private string _userImageUrl;
    private string _appVersion;
    private bool _isCommunityVisible;
    /// <summary>
    /// Set only during a refresh cycle of LoadDataAsync; NavigateToCommunityPageAsync does nothing
    /// while it is null.
    /// </summary>
    private CommunitySettings _communitySettings;
    private string _userEmail;
    private bool _isSwitchWorkSpaceDisplayVisible;
    private bool _isCurrentWorkSpaceDisplayVisible;
    private WorkSpaceUserDisplayModel _workSpaceDisplayModel;
    private string _pageTitle;
    private bool _isContactsVisible;
    private bool _isPerformanceVisible;
    /// <summary>
    /// Page names checked for "ContactsPage" and "CeoDashboardPage" when visibility is set. It is
    /// created empty here and replaced only by a non-null list, so Contains and Clear never run on
    /// null.
    /// </summary>
    private List<string> _moreItems;

    public AppSettingsPageViewModel(
        IAuthService authService,
        IDevice device,
        ILauncherShortcut launcher,
        ISettingsService settingsService,
        IAnalyticsService analytics,
        IMessageDialogService dialog,
        IUserDataHelper userDataHelper,
        IVersionHelper versionHelper,
        INavigationHelper navigationHelper) : base(analytics, dialog, userDataHelper, navigationHelper)
    {
        _authService = authService;
        _device = device;
        _launcher = launcher;
        _settingsService = settingsService;
        _versionHelper = versionHelper;

        _moreItems = new List<string>();

        AddToHomeScreen = BaseCommand.FromTask(_ => AddToHomeScreenAsync());
        // An unassigned parameter gives false; an assigned one is cast to bool and throws if it
        // holds any other type. Retry below behaves the same way.
        Load = BaseCommand.FromTask(async o => await LoadDataAsync(o.IsAssigned() && (bool)o));
        Retry = BaseCommand.FromTask(async o => await LoadDataAsync(o.IsAssigned() && (bool)o));
        NavigateToSupportPage = BaseCommand.FromTask(_ => NavigateToSupportPageAsync());
        NavigateToCommunityPage = BaseCommand.FromTask(_ => NavigateToCommunityPageAsync());
        NavigateToPrivacyPolicy = BaseCommand.FromTask(_ => NavigateToPrivacyPolicyAsync());
        NavigateToTermsOfUse = BaseCommand.FromTask(_ => NavigateToTermsOfUseAsync());
        NavigateToHelpCenter = BaseCommand.FromTask(async _ => await NavigateToHelpCenterAsync());
        NavigateToNotificationSettings = BaseCommand.FromTask(_ => NavigateToNotificationSettingsAsync());
        // Sign-out goes through the base class, which receives the auth service injected here.
        SignOut = BaseCommand.FromTask(async _ => await SignOutAsync(_authService));
        NavigateToSwitchWorkSpace = BaseCommand.FromTask(async () => await NavigateToSwitchWorkSpaceAsync());
        NavigateToContactsPage = BaseCommand.FromTask(async () => await NavigateToContactsPageAsync());
        NavigateToPerformancePage = BaseCommand.FromTask(async () => await NavigateToPerformancePageAsync());
    }

    public ICommand NavigateToHelpCenter { get; }
    public ICommand NavigateToCommunityPage { get; }
    public ICommand NavigateToSupportPage { get; }
    public ICommand NavigateToContactsPage { get; }
    public ICommand NavigateToPerformancePage { get; }
    public ICommand AddToHomeScreen { get; }

    public bool IsCommunityVisible
    {
        get => _isCommunityVisible;
        set => SetProperty(ref _isCommunityVisible, value);
    }

    public bool IsContactsVisible
    {
        get => _isContactsVisible;
        set => SetProperty(ref _isContactsVisible, value);
    }

    public bool IsPerformanceVisible
    {
        get => _isPerformanceVisible;
        set => SetProperty(ref _isPerformanceVisible, value);
    }

    public string UserEmail
    {
        get => _userEmail;
        set => SetProperty(ref _userEmail, value);
    }

    public bool IsSwitchWorkSpaceDisplayVisible
    {
        get => _isSwitchWorkSpaceDisplayVisible;
        set => SetProperty(ref _isSwitchWorkSpaceDisplayVisible, value);
    }

    public ICommand NavigateToSwitchWorkSpace { get; }

    public bool IsCurrentWorkSpaceDisplayVisible
    {
        get => _isCurrentWorkSpaceDisplayVisible;
        set => SetProperty(ref _isCurrentWorkSpaceDisplayVisible, value);
    }

    public WorkSpaceUserDisplayModel CurrentWorkSpaceDisplayModel
    {
        get => _workSpaceDisplayModel;
        set => SetProperty(ref _workSpaceDisplayModel, value);
    }

    public bool IsAddToHomeScreenVisible
    {
        get => _isAddToHomeScreenVisible;
        private set => SetProperty(ref _isAddToHomeScreenVisible, value);
    }

    public ICommand NavigateToPrivacyPolicy { get; }
    public ICommand NavigateToTermsOfUse { get; }
    public ICommand SignOut { get; }

    public string UserDisplayName
    {
        get => _userDisplayName;
        private set => SetProperty(ref _userDisplayName, value);
    }

    public string UserImagePlaceholderText
    {
        get => _userImagePlaceHolderText;
        private set => SetProperty(ref _userImagePlaceHolderText, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }


    public string UserImageUrl
    {
        get => _userImageUrl;
        set => SetProperty(ref _userImageUrl, value);
    }

    public string AppVersion
    {
        get => _appVersion;
        private set => SetProperty(ref _appVersion, value);
    }

    /// <summary>
    /// Falls back to -1 when there is no user info, a value that matches none of the named user
    /// types, so the Client and Partner checks below both pass.
    /// </summary>
    public UserType UserType => UserInfo?.CoConUserType ?? (UserType)(-1);

    public ICommand NavigateToNotificationSettings { get; }

    /// <summary>
    /// Explicit interface member that forwards to the base IsBusy, so both views of the flag stay
    /// in sync.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Only a List&lt;string&gt; is accepted; any other value is ignored and the earlier list and
    /// title stay. For example, ["ContactsPage"] gives the "More" title and an empty list gives
    /// "Settings". The list is stored by reference, so the Clear in ClearModelData also empties the
    /// caller's list.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            if (value is not List<string> morestuff)
                return;

            _moreItems = morestuff;
            PageTitle = _moreItems?.Any() == true ? GetTranslation("More") : GetTranslation("Settings");
        }
    }



    /// <summary>
    /// Nulling _brandingSettings forces the next LoadDataAsync to fetch branding again, whatever
    /// the refresh time.
    /// </summary>
    protected override Task ClearModelData()
    {
        _brandingSettings = null;
        IsAddToHomeScreenVisible = false;
        IsCommunityVisible = false;
        UserDisplayName = null;
        UserImagePlaceholderText = null;
        UserImageUrl = null;
        UserEmail = string.Empty;
        AppVersion = null;
        _communitySettings = null;
        _moreItems.Clear();

        IsContactsVisible = false;
        IsPerformanceVisible = false;
        IsSwitchWorkSpaceDisplayVisible = false;
        CurrentWorkSpaceDisplayModel = null;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds two-letter initials from the first character of each name, with a space for a blank
    /// one. For example, "ada" and "lovelace" give "AL", and "ada" with a blank last name gives "A
    /// " with a trailing space.
    /// </summary>
    private static string GetPlaceHolderText(string firstName, string lastName)
    {
        var firstChar = firstName.IsBlank() ? ' ' : firstName[0];
        var secondChar = lastName.IsBlank() ? ' ' : lastName[0];
        return $"{firstChar}{secondChar}".ToUpperInvariant();
    }

    /// <summary>
    /// A null name joins as empty text, so "Ada" with a null last name gives "Ada " with a trailing
    /// space.
    /// </summary>
    private static string GetUserDisplayName(string firstName, string lastName)
        => firstName + " " + lastName;

    private async Task AddToHomeScreenAsync()
    {
        // Without loaded branding there is nothing to build a shortcut from, so the command does
        // nothing.
        if (_brandingSettings.IsNull())
            return;

        LogEvent("LaunchBrowser", _brandingSettings.ContractorDeepLinkingPageUrl);

        // The shortcut call runs on a pool thread, and the continuation does not return to the
        // caller's context.
        await Task.Run(
            async () => await _launcher.AddShortcut(
                _brandingSettings.ContractorAppIconUrl,
                _brandingSettings.ContractorDisplayName,
                _brandingSettings.ContractorDeepLinkingPageUrl))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// The staleness check is taken once at the start and used twice: to decide whether to fetch
    /// branding and whether to fetch community settings. IsBusy and LoadCompleted change only when
    /// a fetch happens; the finally block clears IsBusy on every path, including the early return
    /// and exceptions.
    /// </summary>
    private async Task LoadDataAsync(bool forceRefreshOfSettings = false)
    {
        var needsToRefresh = NeedsToRefresh(TimeSpan.FromSeconds(ClientConstants.NeedsToRefreshTimeInSeconds));

        try
        {
            if (_brandingSettings.IsNull() || needsToRefresh)
            {
                LoadCompleted = false;
                IsBusy = true;

                _brandingSettings = await _settingsService.GetBranding();
            }

            // This path returns before LoadCompleted, ShowErrorScreen and LastRefreshTime are set,
            // so the next load treats the data as still due for a refresh.
            if (_brandingSettings.IsNull() || UserInfo.IsNull())
            {
                ShowErrorMessage("Please check your connection or try again later.");
                return;
            }

            var firstName = UserInfo.FirstName;
            var lastName = UserInfo.LastName;

            // The current workspace card shows for contractors and for anyone with several
            // accounts; the switch entry shows only for the latter.
            IsCurrentWorkSpaceDisplayVisible = UserData.CurrentUserType == UserType.Contractor
                                               || UserData.DoesUserHaveMultipleAccounts;

            IsSwitchWorkSpaceDisplayVisible = UserData.DoesUserHaveMultipleAccounts;

            // For example, a contractor whose page list is ["ContactsPage"] sees Contacts but not
            // Performance; a non-contractor sees neither, whatever the list holds.
            IsContactsVisible = UserData.CurrentUserType == UserType.Contractor
                                && _moreItems.Contains("ContactsPage");

            IsPerformanceVisible = UserData.CurrentUserType == UserType.Contractor
                                   && _moreItems.Contains("CeoDashboardPage");

            // The shortcut is offered only to single-account users with branding; Client and
            // Partner are excluded by the user-info type, not by UserData.CurrentUserType used
            // above.
            IsAddToHomeScreenVisible = !UserData.DoesUserHaveMultipleAccounts
                                       && _brandingSettings.HasBranding
                                       && UserType != UserType.Client
                                       && UserType != UserType.Partner;

            UserDisplayName = GetUserDisplayName(firstName, lastName);
            UserImageUrl = UserInfo.PhotoName;
            UserEmail = UserInfo.Email;

            // Explicit avatar text from the user info wins; initials are only the fallback.
            UserImagePlaceholderText = UserInfo.AvatarText.IsBlank()
                ? GetPlaceHolderText(firstName, lastName)
                : UserInfo.AvatarText;

            AppVersion = GetTranslation("AppVersion") + " " + _versionHelper.AppVersion;

            // When the card is hidden, the model is not rebuilt and keeps whatever it last held.
            if (IsCurrentWorkSpaceDisplayVisible)
                BuildCurrentWorkSpaceDisplay();

            // Community settings are fetched only on a refresh cycle; a load served from cache
            // keeps the earlier community state.
            if (needsToRefresh)
                await SetCommunityUIElementAsync();

            // This is the time NeedsToRefresh measures against, and it is reached only when the
            // whole load succeeded.
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;
            LoadCompleted = true;
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task NavigateToSwitchWorkSpaceAsync()
    {
    }

    private async Task NavigateToContactsPageAsync()
        => await NavigationHelper.NavigateAsync<IContactsPageViewModel>(Navigation);

    private async Task NavigateToPerformancePageAsync()
        => await NavigationHelper.NavigateAsync<ICeoDashboardPageViewModel>(Navigation);

    /// <summary>
    /// Failures are logged and only hide the community entry, so they never fail the surrounding
    /// load. A null result also ends up here, because reading its property throws.
    /// </summary>
    private async Task SetCommunityUIElementAsync()
    {
        try
        {
            _communitySettings = await _settingsService.GetCommunitySettings();
            IsCommunityVisible = _communitySettings.UserHasAccessToCommunity;
        }
        catch (Exception ex)
        {
            LogException(ex);
            IsCommunityVisible = false;
        }
    }

    private void BuildCurrentWorkSpaceDisplay()
    {
        // For a contractor, the primary text is the contractor name (empty when there is no
        // contractor info) and the secondary text is the translated "TeamMember". For other types,
        // the primary text is the portal name and the secondary text is the user's display name.
        CurrentWorkSpaceDisplayModel = new WorkSpaceUserDisplayModel
        {
            PrimaryText = GetCurrentWorkSpaceName() ?? string.Empty,
            SecondaryText = UserData.CurrentUserType == UserType.Contractor
                ? GetTranslation("TeamMember")
                : UserInfo.DisplayName,
            BrandingImageSource = GetBrandingImageSource(_brandingSettings.ContractorAppIconUrl),
            IconImageSource = GetWorkSpaceUserIconImageSource()
        };
    }

    /// <summary>
    /// Clients and partners get no branding image; every other type gets the contractor icon URL.
    /// </summary>
    private string GetBrandingImageSource(string brandingUrl) =>
        UserData.CurrentUserType switch
        {
            UserType.Client or UserType.Partner => string.Empty,
            _ => brandingUrl
        };

    /// <summary>
    /// Any type other than Client or Partner, contractors included, uses the home icon.
    /// </summary>
    private string GetWorkSpaceUserIconImageSource() =>
        UserData.CurrentUserType switch
        {
            UserType.Client => "ic_user.png",
            UserType.Partner => "ic_tools.png",
            _ => "ic_home.png"
        };

    /// <summary>
    /// Every type other than Contractor and Client, not only Partner, gets the trade partner portal
    /// name.
    /// </summary>
    private string GetCurrentWorkSpaceName() =>
        UserData.CurrentUserType switch
        {
            UserType.Contractor => ContractorUserInfo?.ContractorName,
            UserType.Client => GetTranslation("ClientPortal"),
            _ => GetTranslation("TradePartnerPortal")
        };

    private async Task NavigateToSupportPageAsync()
        => await NavigationHelper.NavigateAsync<ISupportPageViewModel>(Navigation);

    private async Task NavigateToCommunityPageAsync()
    {
        // The command is ignored while a load is running or when no community URL has been loaded.
        if (IsBusy || _communitySettings == null || _communitySettings.CommunityUrl.IsBlank())
            return;

        // Only the web view path passes CommunityUrl on; the other branch opens a fixed address
        // instead.
        if (_communitySettings.ShouldOpenInWebView)
            await NavigationHelper.NavigateAsync<ICommunityWebViewPageViewModel>(Navigation,
                _communitySettings.CommunityUrl);
        else
            _device.OpenUri(new Uri("https://community.builderapp.example/sso"));
    }

    private async Task NavigateToPrivacyPolicyAsync()
    {
        _device.OpenUri(new Uri("http://global.builderapp.example/privacy-policy/"));
        // OpenUri is synchronous; awaiting a completed task only fits the method to the
        // Task-returning command.
        await Task.CompletedTask;
    }

    private async Task NavigateToTermsOfUseAsync()
    {
        _device.OpenUri(new Uri("http://global.builderapp.example/terms-of-use/"));
        await Task.CompletedTask;
    }

    private async Task NavigateToNotificationSettingsAsync()
        => await NavigationHelper.NavigateAsync<INotificationSettingsPageViewModel>(Navigation);

    /// <summary>
    /// A failed fetch and a null or malformed URL (which makes the Uri constructor throw) both end
    /// up logged and shown as the generic error dialog.
    /// </summary>
    private async Task NavigateToHelpCenterAsync()
    {
        try
        {
            var url = await _settingsService.GetZenDeskUrl();
            _device.OpenUri(new Uri(url));
        }
        catch (Exception ex)
        {
            LogException(ex);
            await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
        }
    }

    /// <summary>
    /// Moving the time back makes the next Load fetch branding and community settings again;
    /// setting it to now postpones that until the interval has passed.
    /// </summary>
    public void SetLastRefreshTime(DateTime dateTime) => LastRefreshTime = dateTime;
}
