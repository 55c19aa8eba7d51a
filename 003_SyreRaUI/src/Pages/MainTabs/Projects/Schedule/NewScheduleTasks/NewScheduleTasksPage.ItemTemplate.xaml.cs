using SyreRa.Components.RowDisplays;
using SyreRa.Core.Constants;
using SyreRa.Core.Entities.Interfaces.Models.ModelComponents;
using SyreRa.Core.Entities.Interfaces.Services.Authentication;
using SyreRa.Core.Entities.Interfaces.Services.Companies;
using SyreRa.Core.Entities.Interfaces.Services.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Services.Events.PageEvents;
using SyreRa.UI.Pages.MainTabs.Shared;
using SyreRa.UI.ViewModels.MainTabs.Projects.Schedule.NewScheduleTasks;
using IdentifierTypeEnum = SyreRa.Core.Entities.Enums.Identifiers.EntityIdentifierTypeEnum;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTasksPage : BaseAppPage<INewScheduleTasksPageViewModel>
{
    #region Public consructors
    /// <summary>
    /// This is a constructor for the New Schedule Tas Page
    /// </summary>
    /// <param name="viewModel">The view model that data binds to the page</param>
    /// <param name="appConstants">The app constants</param>
    /// <param name="pageLoadedMessageService">The service to work with the page loaded message</param>
    /// <param name="contentPageName">The optional name for the content page</param>
    /// <param name="authorizationService">The service to work with user authorization</param>
    /// <param name="stringService">The service to work with strings</param>
    /// <param name="listService">The service to work with lists</param>
    /// <param name="dateService">The service to work with dates</param>
    /// <param name="deviceService">The service to work with the device</param>
    /// <param name="logger">The service to work with the app logger</param>
    public NewScheduleTasksPage(INewScheduleTasksPageViewModel viewModel, IAppConstants appConstants,
        IPageLoadedMessageService pageLoadedMessageService, IUserAuthorizationService authorizationService,
        IStringService stringService, IListService listService, IDateService dateService, IDeviceService deviceService,
        SyreRaAppLogger logger, string? contentPageName = null)
        : base(viewModel, appConstants, pageLoadedMessageService, authorizationService, stringService, listService,
            dateService, deviceService, logger, contentPageName) =>
        InitializeComponent();
    #endregion

    #region Overriden methods
    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);
            // The display index is re-applied on every size change so the list layout follows the
            // new page bounds; the null-forgiving operators assume the view model and its model
            // are set before the first layout pass.
            viewModel!.HandlePageDisplayState(Model!.SelectedDisplayIndex);
        }
        catch(Exception e)
        {
            // Layout callbacks run on the UI thread, so a failure here is logged and swallowed
            // instead of being allowed to crash the page.
            logger.LogError(e);
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Builds the template for a single schedule task row
    /// </summary>
    /// <returns>The data template that displays a schedule task row</returns>
    private DataTemplate CreateScheduleTaskItemTemplate() => new(CreateScheduleTaskViewCell);

    /// <summary>
    /// Builds the cell for a single schedule task row with its separator line
    /// </summary>
    /// <returns>The view cell that displays a schedule task row</returns>
    private ViewCell CreateScheduleTaskViewCell()
    {
        // The second row is fixed at one unit of height to hold the separator line under the
        // auto-sized content row.
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(1d))
            }
        };

        var rowDisplay = new DefaultThreeRowDisplay();
        Grid.SetRow(rowDisplay, 0);
        // A missing resource yields null here, which leaves the row without a background color
        // instead of throwing.
        rowDisplay.SetValue(VisualElement.BackgroundColorProperty, FindPageResource("PrimaryWhite"));
        rowDisplay.SetBinding(DefaultThreeRowDisplay.FirstLabelTextProperty, new Binding("FirstLabelText"));
        rowDisplay.SetBinding(DefaultThreeRowDisplay.SecondLabelTextProperty, new Binding("SecondLabelText"));
        rowDisplay.SetBinding(DefaultThreeRowDisplay.ThirdLabelTextProperty, new Binding("ThirdLabelText"));
        rowDisplay.SetValue(DefaultThreeRowDisplay.FirstLabelTextDecorationsProperty, TextDecorations.None);
        rowDisplay.SetValue(DefaultThreeRowDisplay.SecondLabelTextDecorationsProperty, TextDecorations.None);
        rowDisplay.SetValue(DefaultThreeRowDisplay.ThirdLabelTextDecorationsProperty, TextDecorations.None);
        rowDisplay.SetBinding(DefaultThreeRowDisplay.ChevronTextProperty, new Binding("ChevronText"));
        rowDisplay.SetValue(DefaultThreeRowDisplay.ChevronVerticalOptionsProperty, LayoutOptions.Start);
        // The chevron text is still bound even though the chevron is hidden, so showing it only
        // needs this value changed.
        rowDisplay.SetValue(DefaultThreeRowDisplay.ShowChevronProperty, false);
        rowDisplay.SetBinding(Element.AutomationIdProperty, new Binding("ItemId"));
        // The command binds to this page rather than to the row item, because the cell's binding
        // context is the task item, which does not carry the navigation command.
        rowDisplay.SetBinding(DefaultThreeRowDisplay.CommandProperty,
            new Binding("Model.NavigateToScheduleTaskDetails", source: this));
        // The item id is both the automation id and the navigation parameter, so the tapped row
        // identifies which task's details to open.
        rowDisplay.SetBinding(DefaultThreeRowDisplay.CommandParameterProperty, new Binding("ItemId"));
        grid.Children.Add(rowDisplay);

        var separator = new BoxView { HeightRequest = 1d };
        Grid.SetRow(separator, 1);
        separator.SetValue(VisualElement.BackgroundColorProperty, FindPageResource("Color26"));
        grid.Children.Add(separator);

        // Each call builds a new cell, so every row gets its own controls and bindings from the
        // template.
        return new ViewCell { View = grid };
    }

    /// <summary>
    /// Looks up a resource on the page first and then in the application
    /// </summary>
    /// <param name="key">The key of the resource</param>
    /// <returns>The resource, or null when it is not found</returns>
    private object? FindPageResource(string key)
    {
        // Page resources are checked first so a page-level key overrides the application-wide
        // value with the same key.
        if (Resources.TryGetValue(key, out var value))
            return value;

        // The null check on the current application covers lookups made when no application
        // instance is available.
        if (Application.Current?.Resources.TryGetValue(key, out value) == true)
            return value;

        return null;
    }
    #endregion
}
