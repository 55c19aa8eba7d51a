/*
 * Builds and manages the app's main tab bar from the view model's list of tab names. When that
 * list changes, the names are sorted into a fixed order by Compare, each name is mapped to a
 * factory that resolves a view through the navigation helper and wraps it in a NavigationPage, and
 * the tab children are replaced in one pass. A user's tab choice is reported to the view model
 * through UpdateDefaultPosition. On platforms other than Android and iOS, a DefaultPosition change
 * from the model selects the matching tab. The app lifecycle hooks broadcast "AppStateChanged"
 * messages, record when the app went to sleep, and rerun the model's Load command.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.EventArgs;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Maui.Devices;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Initializers;

namespace SyreRa.UI.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class MainTabPage : TabbedPage, IAppStateAware, IComparer<string>, IBaseAppView<IMainTabPageViewModel>, IBaseAppView
{
    #region Fields

    /// <summary>
    /// Sorted tab names from the last build attempt; OnCollectionChanged compares new names against
    /// these to skip a rebuild when nothing changed.
    /// </summary>
    private List<string> _currentPageNames;
    /// <summary>
    /// True until the first OnCurrentPageChanged call, which only raises UpdateTabIcon on iOS and
    /// does not report an index to the model.
    /// </summary>
    private bool _isInitialPage = true;
    /// <summary>
    /// UTC time of the last OnSleepApplicationAsync; while null, resuming always goes on to the
    /// online and authentication checks.
    /// </summary>
    private DateTime? _lastSleepTime;
    /// <summary>
    /// Index of the tab that was selected before, starting at 0; it can become -1, which the
    /// Android bounds check in OnCurrentPageChanged guards against.
    /// </summary>
    private int _previousPageIndex;
    /// <summary>
    /// Wrapper of the most recent projects tab, replaced on every GetProjectsPage call, with its
    /// Popped handler attached.
    /// </summary>
    private NavigationPage _projectsNavigationPage;

    #endregion

    #region Public constructors

    public MainTabPage()
    {
        InitializeComponent();
        Title = TranslateExtension.GetValue("Projects", false, false);
        _currentPageNames = new List<string>();
        // Assigned before the model events are hooked up, because the tab factories run from
        // OnCollectionChanged resolve their views through it.
        NavigationHelper = CoreInitializer.Container.GetService<INavigationHelper>();
        NavigationPage.SetHasNavigationBar(this, false);

        NavigationPage.SetBackButtonTitle(this, string.Empty);
        // Tabs are built only by later changes to TabPageNames; names already present at this
        // point create no tabs until the collection next changes.
        Model.TabPageNames.CollectionChanged += OnCollectionChanged;
        Model.PropertyChanged += OnModelPropertyChanged;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Raised only on iOS, from OnCurrentPageChanged, with the newly selected page as the argument.
    /// </summary>
    public event EventHandler<Page> UpdateTabIcon;

    #endregion

    #region Interface Implementations

    #region IAppStateAware

    public ICommand AppearingCommand
    {
        get;
        set;
    }

    public ICommand DisappearingCommand
    {
        get;
        set;
    }

    #endregion

    #region IBaseAppView<IMainTabPageViewModel>

    /// <summary>
    /// Every read asks the container again; the constructor's subscriptions and all other model
    /// calls go through this property.
    /// </summary>
    public IMainTabPageViewModel Model => CoreInitializer.Container.GetService<IMainTabPageViewModel>();

    public void DisposePage()
    {
    }

    #endregion

    #region IBaseAppView

    object IBaseAppView.Model => Model;

    #endregion

    #endregion

    #region Other Properties

    private INavigationHelper NavigationHelper { get; }

    #endregion

    #region Public methods

    /// <summary>
    /// Orders tab names by fixed priority: ProjectsPage, TimeClockPageNative, CommunicationsPage,
    /// TaskPage, ContactsPage, MoreTabsPage, Settings, ProjectsPageSingle. Each name is checked as
    /// x and then as y, and the first match decides. Example: Compare("ContactsPage", "TaskPage")
    /// passes the first six checks and returns 1 at the TaskPage check on y, so TaskPage sorts
    /// first. Names not listed compare as equal.
    /// </summary>
    public int Compare(string x, string y)
    {
        if (x == y)
        {
            return 0;
        }

        if (x == "ProjectsPage")
        {
            return -1;
        }

        if (y == "ProjectsPage")
        {
            return 1;
        }

        if (x == "TimeClockPageNative")
        {
            return -1;
        }

        if (y == "TimeClockPageNative")
        {
            return 1;
        }

        if (x == "CommunicationsPage")
        {
            return -1;
        }

        if (y == "CommunicationsPage")
        {
            return 1;
        }

        if (x == "TaskPage")
        {
            return -1;
        }

        if (y == "TaskPage")
        {
            return 1;
        }

        if (x == "ContactsPage")
        {
            return -1;
        }

        if (y == "ContactsPage")
        {
            return 1;
        }

        if (x == "MoreTabsPage")
        {
            return -1;
        }

        if (y == "MoreTabsPage")
        {
            return 1;
        }

        if (x == "Settings")
        {
            return -1;
        }

        if (y == "Settings")
        {
            return 1;
        }

        if (x == "ProjectsPageSingle")
        {
            return -1;
        }

        if (y == "ProjectsPageSingle")
        {
            return 1;
        }

        // When x is CommunicationsPageSingle and y is no earlier name, x goes after y. When only y
        // is CommunicationsPageSingle, the fall-through returns 0.
        if (x == "CommunicationsPageSingle")
        {
            return 1;
        }

        return 0;
    }

    public async Task OnResumeApplicationAsync()
    {
        // Posted to the main thread, so subscribers may get the resume message after the checks
        // below have started.
        MainThread.BeginInvokeOnMainThread(() =>
                                               {
                                                   MessagingCenter.Instance.Send(this, "AppStateChanged",
                                                        new AppStateChangeEventArgs { AppState = AppState.OnResume });
                                               });

        // Skips the refresh when the sleep was shorter than NeedsToRefreshTimeInSeconds. Example:
        // with a threshold of 60 seconds, resuming 30 seconds after sleeping finds the sleep time
        // later than now minus 60 and returns here.
        var currentTimeMinusOffset = DateTime.UtcNow - TimeSpan.FromSeconds(ClientConstants.NeedsToRefreshTimeInSeconds);

        if (_lastSleepTime.HasValue && _lastSleepTime.Value > currentTimeMinusOffset)
        {
            return;
        }

        // Each of these guards ends the resume early: a user who was not online before, then a
        // user who fails validation. Only a validated user on iOS gets the Load command rerun.
        var wasUserPreviouslyOnline = await Model.PerformInitialCheckForOfflineUsageAsync(true);

        if (!wasUserPreviouslyOnline)
        {
            return;
        }

        var isUserAuthenticated = await Model.IsUserValidatedAsync(false);

        if (!isUserAuthenticated)
        {
            return;
        }

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            if (Model.Load.CanExecute(true))
            {
                Model.Load.Execute(true);
            }
        }


        await Task.CompletedTask;
    }

    public async Task OnSleepApplicationAsync()
    {
        // Sent on the calling thread, unlike the resume message. The timestamp taken just after it
        // is what OnResumeApplicationAsync measures against.
        MessagingCenter.Instance.Send(this, "AppStateChanged",
                                      new AppStateChangeEventArgs { AppState = AppState.OnSleep });
        _lastSleepTime = DateTime.UtcNow;


        await Task.CompletedTask;
    }

    public async Task OnStartApplicationAsync()
    {
        // CanExecute is checked with the same argument that Execute gets, so a load already
        // blocked by the command is not started.
        if (Model.Load.CanExecute(true))
        {
            Model.Load.Execute(true);
        }


        await Task.CompletedTask;
    }

    #endregion

    #region Protected methods

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Load runs on every appearance, not only the first; the command's CanExecute is the only
        // guard against overlapping loads.
        if (Model.Load.CanExecute(true))
        {
            Model.Load.Execute(true);
        }

        NavigationPage.SetHasNavigationBar(this, false);

        // For a NavigationPage tab, the navigation stack belongs to that tab, so the helper points
        // at the top page of the selected tab.
        if (CurrentPage.IsAssigned())
        {
            NavigationHelper.CurrentPage = CurrentPage.Navigation.NavigationStack.LastOrDefault();
        }
    }

    protected override void OnCurrentPageChanged()
    {
        base.OnCurrentPageChanged();

        // A null selection clears the helper's page and skips the index bookkeeping below.
        if (CurrentPage.IsNull())
        {
            NavigationHelper.CurrentPage = null;
            return;
        }

        // Only refreshed once a current page has already been set, for example by OnAppearing.
        if (NavigationHelper?.CurrentPage is not null)
        {
            NavigationHelper.CurrentPage = CurrentPage.Navigation.NavigationStack.LastOrDefault();
        }

        if (_isInitialPage)
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                UpdateTabIcon?.Invoke(this, CurrentPage);
            }

            _isInitialPage = false;
        }
        else
        {
            if (CurrentPage is NavigationPage page)
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    // On Android the top page of the newly selected tab is sent an appearing
                    // signal directly.
                    page.CurrentPage.SendAppearing();
                }
            }

            Title = CurrentPage?.Title;

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                UpdateTabIcon?.Invoke(this, CurrentPage);
            }

            // IndexOf gives -1 if the page is not among Children, and -1 is reported to the model
            // as 0.
            var index = Children.IndexOf(CurrentPage);

            // A selection that already matches the model's position or the previous tab is not
            // reported, so a tab selected from DefaultPosition does not send the same index back.
            if (Model.DefaultPosition == index || _previousPageIndex == index)
            {
                return;
            }

            // The bounds check matters because Children may have been rebuilt with fewer tabs
            // since _previousPageIndex was stored.
            if (DeviceInfo.Platform == DevicePlatform.Android && _previousPageIndex >= 0 &&
                Children.Count > _previousPageIndex)
            {
                var previousNavigationPage = Children[_previousPageIndex] as NavigationPage;
                previousNavigationPage?.SendDisappearing();
                previousNavigationPage?.CurrentPage?.SendDisappearing();
            }

            _previousPageIndex = index;
            // Example: leaving tab 0 for tab 2 on Android sends disappearing to tab 0 and its top
            // page, stores 2, and sends 2 to the model.
            Model.UpdateDefaultPosition.Execute(index == -1 ? 0 : index);
        }
    }

    /// <summary>
    /// Each tab factory resolves its view through the navigation helper and wraps it in a
    /// NavigationPage with its own icon and translated title.
    /// </summary>
    private Page GetCommunicationsPage()
    {
        Page page = (Page)NavigationHelper.SetupModelAndGetView<ICommunicationsPageViewModel>();

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_messages_alt.png",
                   Title = TranslateExtension.GetValue("Inbox", false, false)
               };
    }

    private Page GetContactsPage()
    {
        Page page = (Page)NavigationHelper.SetupModelAndGetView<IContactsPageViewModel>();

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_contacts.png",
                   Title = TranslateExtension.GetValue("Contacts", false, false)
               };
    }

    private Page GetMoreTabsPage()
    {
        // Uses the same view model and MoreItems argument as GetSettingsPage; the two tabs differ
        // only in icon and title.
        Page page = (Page)NavigationHelper.SetupModelAndGetView<IAppSettingsPageViewModel>(Model.MoreItems);

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_more.png",
                   Title = TranslateExtension.GetValue("More", false, false)
               };
    }

    private Page GetNativeTimeClockPage()
    {
        Page page = (Page)NavigationHelper.SetupModelAndGetView<ITimeClockLandingPageViewModel>(null, null, true);

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_time_clock.png",
                   Title = TranslateExtension.GetValue("TimeClock", false, false)
               };
    }


    private Page GetProjectsPage()
    {
        Page page;

        // A single-project client gets the overview of its one project under the ProjectsPage tab,
        // with UserHasMultipleProjects set to false.
        if (Model.IsASingleProjectClient)
        {
            var dataTransfer = new ProjectOverviewDataTransfer
                               {
                                   ProjectBasicInfo = Model.SingleProjectInfo,
                                   UserHasMultipleProjects = false
                               };

            page = (Page)NavigationHelper.SetupModelAndGetView<IProjectOverviewPageViewModel>(dataTransfer);
        }
        else
        {
            page = (Page)NavigationHelper.SetupModelAndGetView<IProjectsPageViewModel>();
        }

        _projectsNavigationPage = new NavigationPage(page)
                                  { IconImageSource = "projects.png", Title = TranslateExtension.GetValue("Projects", false, false) };
        // Views popped off this tab's stack are passed to ProjectsNavigationPage_Popped. Other
        // tabs get no such handler.
        _projectsNavigationPage.Popped += ProjectsNavigationPage_Popped;

        return _projectsNavigationPage;
    }

    private Page GetSettingsPage()
    {
        Page page =
            (Page)NavigationHelper.SetupModelAndGetView<IAppSettingsPageViewModel>(Model.MoreItems);

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_settings.png",
                   Title = TranslateExtension.GetValue("Settings", false, false)
               };
    }

    private void ProjectsNavigationPage_Popped(object sender, NavigationEventArgs e)
    {
        // Popped pages that do not implement IBaseAppView are left alone; the rest have
        // DisposePage called.
        if (e.Page is not IBaseAppView page)
        {
            return;
        }

        page.DisposePage();
    }

    #endregion

    #region Private methods

    private Page GetSingleCommunicationPage()
    {
        // Reads Name and ProjectId from Model.SingleProjectInfo, so that info has to be loaded
        // before this tab name appears.
        var dataTransfer = new ConversationsPageDataTransfer
                           {
                               IsSingleProjectUser = true,
                               ProjectName = Model.SingleProjectInfo.Name,
                               ProjectId = Model.SingleProjectInfo.ProjectId
                           };

        var page =
            (Page)NavigationHelper.SetupModelAndGetView<IConversationsPageViewModel>(dataTransfer);

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_messages_alt.png",
                   Title = TranslateExtension.GetValue("Inbox", false, false)
               };
    }

    private Page GetSingleProjectDetailsPage()
    {
        // Builds the same overview as the single-client branch of GetProjectsPage, but does not
        // store the wrapper or attach the Popped handler.
        var dataTransfer = new ProjectOverviewDataTransfer
                           {
                               ProjectBasicInfo = Model.SingleProjectInfo,
                               UserHasMultipleProjects = false
                           };

        var page = (Page)NavigationHelper.SetupModelAndGetView<IProjectOverviewPageViewModel>(dataTransfer);

        return new NavigationPage(page)
               {
                   IconImageSource = "projects.png",
                   Title = TranslateExtension.GetValue("Projects", false, false)
               };
    }

    private Page GetTasksPage()
    {
        Page page = (Page)NavigationHelper.SetupModelAndGetView<ITasksPageViewModel>();

        return new NavigationPage(page)
               {
                   IconImageSource = "ic_tasks.png",
                   Title = TranslateExtension.GetValue("Tasks", false, false)
               };
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The event arguments are ignored; every notification re-reads the whole collection.
        var tabPageNames = Model.TabPageNames;
        // An empty collection leaves the existing tabs as they are.
        if (!tabPageNames.Any())
        {
            return;
        }

        var listToSort = tabPageNames.ToList();
        listToSort.Sort(this);

        // Rebuilding is skipped only when the name count, the child count and the name set all
        // match. Names with no case below produce no tab, which leaves Children shorter than the
        // list, so such a list is rebuilt on every notification.
        if (_currentPageNames.Count == listToSort.Count && Children.Count== listToSort.Count &&
            listToSort.TrueForAll(p => _currentPageNames.Contains(p)))
        {
            return;
        }

        // Stored before any factory runs, so this list is kept even if a factory throws.
        _currentPageNames = listToSort;
        var pages = new List<Page>();

        try
        {
            foreach (var pageName in listToSort)
            {
                switch (pageName)
                {
                    case "ProjectsPage":
                        pages.Add(GetProjectsPage());
                        break;
                    case "CommunicationsPage":
                        pages.Add(GetCommunicationsPage());
                        break;
                    case "MoreTabsPage":
                        pages.Add(GetMoreTabsPage());
                        break;
                    case "TaskPage":
                        pages.Add(GetTasksPage());
                        break;
                    case "TimeClockPageNative":
                        pages.Add(GetNativeTimeClockPage());
                        break;
                    case "ContactsPage":
                        pages.Add(GetContactsPage());
                        break;
                    case "ProjectsPageSingle":
                        pages.Add(GetSingleProjectDetailsPage());
                        break;
                    case "CommunicationsPageSingle":
                        pages.Add(GetSingleCommunicationPage());
                        break;
                    case "Settings":
                        pages.Add(GetSettingsPage());
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            Model.ShowErrorScreen = true;
            return;
        }

        Children.Clear();

        // The AddRange branch applies only when Children is a List<Page> at run time; otherwise
        // the pages are added one at a time in sorted order.
        if (Children is List<Page> childrenList)
        {
            childrenList.AddRange(pages);
        }
        else
        {
            foreach (var page in pages)
            {
                Children.Add(page);
            }
        }
    }

    private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Together with the iOS check below, this means a DefaultPosition change selects a tab
        // only on platforms other than Android and iOS. Other properties on Android reach the
        // DefaultPosition test and fall through.
        if (e.PropertyName == nameof(Model.DefaultPosition) && DeviceInfo.Platform == DevicePlatform.Android)
        {
            return;
        }

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            return;
        }

        if (e.PropertyName == nameof(Model.DefaultPosition))
        {
            var index = Model.DefaultPosition;

            // Out-of-range positions are ignored. Example: a position of 5 with four children
            // returns here, and so does -1.
            if (Children.Count <= index || index < 0)
            {
                return;
            }

            CurrentPage = Children[index];
        }
    }

    #endregion

    #region Disposal

    public void Dispose()
    {
    }

    #endregion
}
