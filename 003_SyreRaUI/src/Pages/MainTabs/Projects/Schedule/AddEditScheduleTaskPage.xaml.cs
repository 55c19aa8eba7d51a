///@file|AddEditScheduleTaskPage.xaml.cs
#region

using SyreRa.Components.Enums;
using SyreRa.Core.Entities.Constants;
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Selectors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

#endregion


namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;


///@struct|AddEditScheduleTaskPage
///<summary>
///    Responsible for displaying the Schedule Task Detail view page to the user and managing
///    the bindings with the associated viewmodel.  This page supports creation and updating
///    of schedule tasks.
///</summary>
public partial class AddEditScheduleTaskPage : BaseAppPage<IAddEditScheduleTaskPageViewModel>
{
    #region Contructors

    /// <summary>
    ///     Constructor; the page is opened through the keyed view-model factory, so the key picks
    ///     the view model of the screen it was opened from.
    /// </summary>
    /// <param name="key">The screen this page was opened from</param>
    public AddEditScheduleTaskPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
        AssigneesList.ItemTemplate = new AddEditScheduleTaskTemplateSelector
        {
            AssigneeTemplate = CreateAssigneeItemTemplate(),
            EmptyTemplate = CreateEmptyItemTemplate()
        };
    }

    /// <summary>
    ///     Typing work days blocks the date pickers; finishing recalculates the finish date.
    /// </summary>
    private void OnWorkDaysFocused(object sender, FocusEventArgs e)
    {
        if (Model.EditingWorkDaysStarted.CanExecute(null)) Model.EditingWorkDaysStarted.Execute(null);
    }

    private void OnWorkDaysCompleted(object sender, EventArgs e)
    {
        if (Model.CalculateFinishDateBasedOnWorkDays.CanExecute(null)) Model.CalculateFinishDateBasedOnWorkDays.Execute(null);
    }

    #endregion

    #region Templates

    /// <summary>
    ///     Builds the row template used to display a task assignee, with a tappable
    ///     image that toggles the assignee's confirmation.
    /// </summary>
    /// <returns>The assignee row template</returns>
    private DataTemplate CreateAssigneeItemTemplate()
    {
        // The factory runs once per realized row, so every row gets its own display instance and
        // bindings.
        return new DataTemplate(() =>
        {
            var display = new DefaultOneRowDisplay();

            display.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("Color10"));
            display.SetBinding(DefaultOneRowDisplay.PrimaryTextProperty, new Binding("Description"));
            display.SetValue(DefaultOneRowDisplay.PrimaryTextStyleProperty, FindStaticResource("DefaultRowTitleStyle"));
            display.ShowImageGrid           = true;
            display.PrimaryTextAutomationId = "assigneeNameDisplay";
            display.ShowDecorationText      = false;
            // The icon is derived from ConfirmationType through a converter, so toggling that
            // value on the item swaps the image in place.
            display.SetBinding(
                DefaultOneRowDisplay.RightImageSourceProperty,
                new Binding(
                    "ConfirmationType",
                    converter: (IValueConverter)FindStaticResource("BoolToAssigneeConfirmImageSourceConverter")
                )
            );
            display.SetValue(DefaultOneRowDisplay.RowBalanceProperty, RowDisplayTextBalance.Primary);
            display.MainGridPadding = new Thickness(12, 0);
            display.SetBinding(DefaultOneRowDisplay.MainImageSourceProperty, new Binding("ThumbnailUrl"));
            // Each row's automation id follows its TypeId, so UI tests can target a specific
            // assignee.
            display.SetBinding(Element.AutomationIdProperty, new Binding("TypeId"));
            display.SetBinding(DefaultOneRowDisplay.PlaceholderTextProperty, new Binding("AvatarText"));
            display.PrimaryTextLabelWidth = 300;
            display.RightImageMargin      = new Thickness(10, 0, 5, 0);
            display.RightImageHeight      = 22;
            display.RightImageWidth       = 22;
            // The command is bound against the named page element rather than the row, because
            // each row's binding context is the assignee item itself; without the explicit source
            // the path "Model.ToggleAssigneeConfirmation" would resolve against the assignee and
            // find nothing.
            display.SetBinding(
                DefaultOneRowDisplay.RightImageCommandProperty,
                new Binding(
                    "Model.ToggleAssigneeConfirmation",
                    source: FindByName("EditScheduleTaskContentPage")
                )
            );
            // Passes the whole assignee item as the parameter so the command knows which row's
            // confirmation to toggle.
            display.SetBinding(DefaultOneRowDisplay.RightImageCommandParameterProperty, new Binding("."));

            return new ViewCell
            {
                View = display
            };
        });
    }

    /// <summary>
    ///     Builds the placeholder row shown when the task has no assignees.
    /// </summary>
    /// <returns>The placeholder row template</returns>
    private DataTemplate CreateEmptyItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var label = new Label { Padding = new Thickness(12, 0), VerticalOptions = LayoutOptions.Center };
            label.SetValue(VisualElement.StyleProperty, FindStaticResource("DefaultRowTitleStyle"));
            label.SetBinding(Label.TextProperty, new Binding("EmptyPlaceHolderText"));

            return new ViewCell
            {
                View = label
            };
        });
    }

    /// <summary>
    ///     Looks up a resource on the page first and then on the application.
    /// </summary>
    /// <param name="key">Resource key</param>
    /// <returns>The resource value</returns>
    private object FindStaticResource(string key)
    {
        // Page resources win over application resources when a key exists in both.
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // Indexing the application dictionary throws if the key is absent; a null result comes
        // only when there is no current application.
        return Application.Current?.Resources[key];
    }

    #endregion
}
