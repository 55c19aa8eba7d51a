/*
 * The page builds its whole layout in code: a grid whose top row holds one button per tab and
 * whose lower row hosts the selected tab's view. Assigning Tabs, or changing an observable Tabs
 * collection in place, rebuilds every header in TabPosition order and reselects the tab at the
 * remembered position. The page's own appearing and disappearing events forward to settable
 * commands.
 */
using System.Collections.Specialized;
using System.Windows.Input;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.ViewModels;

namespace SyreRa.UI.Pages.Shared;

/// <summary>
/// A page of tabs: a row of tab headers and, under it, the chosen tab's view (the first tab until
/// another header is tapped). Showing a tab, or the page again, runs the tab view's appearing
/// command, as a page's appearing runs its own.
/// </summary>
public class TabbedContentPage : ContentPage
{
    /// <summary>
    /// Each new value moves the collection-changed subscription from the old list to the new one
    /// and then rebuilds the headers.
    /// </summary>
    public static readonly BindableProperty TabsProperty = BindableProperty.Create(nameof(Tabs),
        typeof(IList<CustomTabViewModel>), typeof(TabbedContentPage), null,
        propertyChanged: (bindable, oldValue, newValue) => ((TabbedContentPage)bindable).OnTabsChanged(oldValue, newValue));

    public static readonly BindableProperty RetryCommandProperty = BindableProperty.Create(nameof(RetryCommand),
        typeof(ICommand), typeof(TabbedContentPage));

    private readonly HorizontalStackLayout _headers = new();
    private readonly ContentView _tabContent = new();
    /// <summary>
    /// The TabPosition of the tab last shown. It starts at 0, so the first build picks a tab at
    /// position 0 if there is one.
    /// </summary>
    private int _selectedPosition;

    public TabbedContentPage()
    {
        // The header row is sized to the buttons, and the content row takes all the remaining
        // height.
        Content = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) },
            Children = { _headers }
        };
        ((Grid)Content).Add(_tabContent, 0, 1);
    }

    public IList<CustomTabViewModel> Tabs
    {
        get => (IList<CustomTabViewModel>)GetValue(TabsProperty);
        set => SetValue(TabsProperty, value);
    }

    public ICommand RetryCommand
    {
        get => (ICommand)GetValue(RetryCommandProperty);
        set => SetValue(RetryCommandProperty, value);
    }

    public ICommand AppearingCommand { get; set; }

    public ICommand DisappearingCommand { get; set; }

    /// <summary>
    /// Resolves services from the container held by CoreInitializer.
    /// </summary>
    protected IServiceProvider Container => CoreInitializer.Container;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The page's command runs first and without a CanExecute check; the shown tab's command
        // runs after it, and only if CanExecute allows.
        AppearingCommand?.Execute(null);
        // Back on the page (from a page it opened), the shown tab appears again.
        if (_tabContent.Content is IBaseAppView { AppearingCommand: { } tabAppearing } && tabAppearing.CanExecute(null))
            tabAppearing.Execute(null);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        DisappearingCommand?.Execute(null);
    }

    private void OnTabsChanged(object oldValue, object newValue)
    {
        // Unsubscribing matters: without it, a replaced list could still rebuild this page's
        // headers whenever it changes.
        if (oldValue is INotifyCollectionChanged oldTabs)
            oldTabs.CollectionChanged -= OnTabsCollectionChanged;
        if (newValue is INotifyCollectionChanged newTabs)
            newTabs.CollectionChanged += OnTabsCollectionChanged;
        ShowTabs();
    }

    private void OnTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowTabs();

    private void ShowTabs()
    {
        _headers.Clear();
        // A null Tabs is treated as an empty list, which clears the headers and the content. Tabs
        // at positions 2, 0 and 1 give buttons in the order 0, 1, 2.
        var tabs = (Tabs ?? new List<CustomTabViewModel>()).OrderBy(t => t.TabPosition).ToList();
        foreach (var tab in tabs)
        {
            var header = new Button { Text = tab.TabHeader };
            // Each handler captures its own tab, so a click shows that tab. The old buttons and
            // their handlers are dropped by Clear on the next rebuild.
            header.Clicked += (_, _) => ShowTab(tab);
            _headers.Add(header);
        }

        // Keeps the same tab selected across rebuilds. If that position is gone, the
        // lowest-positioned tab is shown; if the list is empty, null is passed, which clears the
        // view.
        ShowTab(tabs.FirstOrDefault(t => t.TabPosition == _selectedPosition) ?? tabs.FirstOrDefault());
    }

    private void ShowTab(CustomTabViewModel tab)
    {
        // Content is set before the null check, so a null tab empties the view. A TemplatedView
        // that is not a View also shows nothing, yet its appearing command still runs below.
        _tabContent.Content = tab?.TemplatedView as View;
        if (tab == null) return;

        _selectedPosition = tab.TabPosition;
        // This also runs when the user taps the header of the tab already shown.
        if (tab.TemplatedView.AppearingCommand?.CanExecute(null) == true)
            tab.TemplatedView.AppearingCommand.Execute(null);
    }
}
