/*
 * Builds the change order list page in code: a toolbar add action, a search bar, and a grouped,
 * pull-to-refresh list. The page's Model becomes the binding context, and flags on it decide which
 * overlay shows.
 */
using SyreRa.Components.Search;
using SyreRa.Components.Toolbar;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Pages;
using SyreRa.UI.Selectors;
using Components.Shimmer;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderListPage : BaseAppPage<IChangeOrderListPageViewModel>
{
    /// <summary>
    /// Points at the page itself so bindings can name it as an explicit source.
    /// </summary>
    private ChangeOrderListPage ChangeOrderListContentPage;
    private Label currencySymbolLabel;
    private SyreRaSearchView SearchView;

    public ChangeOrderListPage() => InitializeComponent();

    /// <summary>
    /// The list, the two message views and the loading view all share grid row 1, so their
    /// visibility flags decide what shows. The search bar hides while the list is empty.
    /// </summary>
    private void InitializeComponent()
    {
        ChangeOrderListContentPage = this;
        StyleId = "ChangeOrderListContentPage";

        var changeOrderGroupHeaderTemplate = new DataTemplate(LoadChangeOrderGroupHeaderTemplate);
        var emptyItemTemplate = new DataTemplate(LoadEmptyItemTemplate);
        var groupHeaderTemplateSelector = new ChangeOrderGroupHeaderTemplateSelector
        {
            ChangeOrderHeaderTemplate = changeOrderGroupHeaderTemplate,
            EmptyHeaderTemplate = emptyItemTemplate
        };

        Resources = new ResourceDictionary
        {
            { "ChangeOrderGroupHeaderTemplate", changeOrderGroupHeaderTemplate },
            { "EmptyItemTemplate", emptyItemTemplate },
            { "GroupHeaderTemplateSelector", groupHeaderTemplateSelector }
        };

        NavigationPage.SetHasNavigationBar(this, true);
        SetBinding(BindingContextProperty, new Binding("Model", source: ChangeOrderListContentPage));
        SetBinding(TitleProperty, new Binding("Model.PageTitle", source: ChangeOrderListContentPage));

        var createChangeOrderToolbarItem = new HideableToolbarItem
        {
            AutomationId = "createChangeOrderToolbarAction",
            Order = ToolbarItemOrder.Primary,
            Priority = 1
        };
        createChangeOrderToolbarItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("Model.CanUsersAddEditChangeOrders", source: ChangeOrderListContentPage));
        createChangeOrderToolbarItem.SetBinding(MenuItem.CommandProperty, "AddChangeOrder");
        createChangeOrderToolbarItem.SetBinding(MenuItem.IconImageSourceProperty, new Binding("Model.CreateChangeOrderToolbarIconSource", source: ChangeOrderListContentPage));
        ToolbarItems.Add(createChangeOrderToolbarItem);

        var pageContent = new TemplatedContentView();
        var pageTapGesture = new TapGestureRecognizer();
        pageTapGesture.Tapped += OnPageTapped;
        pageContent.GestureRecognizers.Add(pageTapGesture);

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        currencySymbolLabel = new Label
        {
            StyleId = "currencySymbolLabel",
            IsVisible = false
        };
        currencySymbolLabel.SetBinding(Label.TextProperty, "ProjectCurrencySymbol");
        contentGrid.Children.Add(currencySymbolLabel);

        SearchView = new SyreRaSearchView
        {
            StyleId = "SearchView",
            SearchTextAutomationId = "searchChangeOrderEntry"
        };
        Grid.SetRow(SearchView, 0);
        SearchView.SetBinding(SyreRaSearchView.FilterProperty, "NavigateToFilterPage");
        SearchView.SetBinding(SyreRaSearchView.SearchTextChangedProperty, "Search");
        SearchView.SetBinding(SyreRaSearchView.CancelSearchProperty, "CancelSearch");
        SearchView.SetBinding(SyreRaSearchView.SearchTextProperty, new Binding("SearchBarText", BindingMode.TwoWay));
        SearchView.SetBinding(IsVisibleProperty, new Binding("IsChangeOrderListEmpty", converter: (IValueConverter)Application.Current.Resources["BoolToInvertBool"]));
        contentGrid.Children.Add(SearchView);

        var changeOrderListView = new ListView(ListViewCachingStrategy.RecycleElement)
        {
            AutomationId = "changeOrderList",
            IsPullToRefreshEnabled = true,
            Style = (Style)Application.Current.Resources["DefaultListViewStyle"],
            HasUnevenRows = true,
            IsGroupingEnabled = true,
            GroupHeaderTemplate = groupHeaderTemplateSelector,
            ItemTemplate = new DataTemplate(LoadDataTemplate)
        };
        Grid.SetRow(changeOrderListView, 1);
        changeOrderListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
        changeOrderListView.SetBinding(ListView.RefreshCommandProperty, "RefreshChangeOrders");
        changeOrderListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ChangeOrderList");
        contentGrid.Children.Add(changeOrderListView);

        var noChangeOrdersView = new DefaultMessageView
        {
            AutomationId = "noProjectsFoundView",
            CommandStyle = (Style)Application.Current.Resources["BlueBackgroundButtonStyle"]
        };
        Grid.SetRow(noChangeOrdersView, 1);
        noChangeOrdersView.SetValue(DefaultMessageView.IconProperty, "lt_change_order.json");
        noChangeOrdersView.SetBinding(IsVisibleProperty, new Binding("Model.ShowNoChangeOrdersScreen", source: ChangeOrderListContentPage));
        noChangeOrdersView.SetBinding(DefaultMessageView.TitleTextProperty, new Binding("Model.CreateChangeOrderButtonText", source: ChangeOrderListContentPage));
        noChangeOrdersView.SetBinding(DefaultMessageView.TextCommandProperty, new Binding("Model.CreateChangeOrderButtonText", source: ChangeOrderListContentPage));
        noChangeOrdersView.SetBinding(DefaultMessageView.CommandProperty, new Binding("Model.AddChangeOrder", source: ChangeOrderListContentPage));
        noChangeOrdersView.SetBinding(DefaultMessageView.IsCommandVisibleProperty, new Binding("Model.CanUsersAddEditChangeOrders", source: ChangeOrderListContentPage));
        noChangeOrdersView.SetBinding(DefaultMessageView.MessageTextProperty, new Binding("Model.NoChangeOrdersForProjectText", source: ChangeOrderListContentPage));
        contentGrid.Children.Add(noChangeOrdersView);

        var noResultsFoundView = new DefaultMessageView
        {
            AutomationId = "noResultsFoundView",
            State = DefaultMessageViewState.NoMatchesFound
        };
        Grid.SetRow(noResultsFoundView, 1);
        noResultsFoundView.SetBinding(IsVisibleProperty, "ShowNoMatchesFoundScreen");
        contentGrid.Children.Add(noResultsFoundView);

        var loadingIndicator = new ShimmerView
        {
            AutomationId = "loadingIndicator"
        };
        Grid.SetRow(loadingIndicator, 1);
        loadingIndicator.SetBinding(IsVisibleProperty, "IsBusy");
        loadingIndicator.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0, 12, 0, 0));
        loadingIndicator.SetValue(ShimmerView.ItemCountProperty, 12);
        loadingIndicator.SetValue(ShimmerView.IsBoxVisibleProperty, false);
        contentGrid.Children.Add(loadingIndicator);

        pageContent.Content = contentGrid;
        Content = pageContent;
    }

    /// <summary>
    /// A group of approved or declined change orders is headed by its status; the others have an
    /// empty header.
    /// </summary>
    private object LoadChangeOrderGroupHeaderTemplate()
    {
        var headerLabel = new Label
        {
            Margin = new Thickness(12, 8),
            FontAttributes = FontAttributes.Bold
        };
        headerLabel.SetBinding(Label.TextProperty, "Key");
        return new ViewCell { View = headerLabel };
    }

    /// <summary>
    /// A zero-height cell, so groups given this header take no visible space.
    /// </summary>
    private object LoadEmptyItemTemplate() => new ViewCell { View = new ContentView { HeightRequest = 0 } };

    /// <summary>
    /// A tap outside the search bar closes its keyboard.
    /// </summary>
    private void OnPageTapped(object sender, TappedEventArgs e) => SearchView.Unfocus();

    private void ShowNoChangeOrdersFound() => SearchView.IsEnabled = false;

    private void OnCancelSearch()
    {
        // Clearing the text first pushes an empty SearchBarText through the two-way binding before
        // the cancel command runs.
        SearchView.SearchText = string.Empty;
        SearchView.CancelSearch.Execute(null);
    }
}
