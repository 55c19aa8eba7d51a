/*
 * Builds the row template for a list of scheduled tasks: each item becomes a ViewCell wrapping a
 * two-row Grid, with a three-label row display on top and a thin BoxView divider beneath. Label
 * texts, automation id, command parameter and the third label's style are bound to the item's own
 * properties, while the tap command is bound to a named page element found through root. Colours
 * and the style converter come from FindResource, which checks root's resources before the
 * application's. LoadDataTemplate builds a new control tree on every call, so no controls are
 * shared between rows.
 */
namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks
{
#nullable enable
    /// <summary>
    /// Class SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks.NewScheduleTasksPage
    /// </summary>
    public partial class NewScheduleTasksPage : global::SyreRa.UI.Pages.BaseAppPage<global::SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks.INewScheduleTasksPageViewModel>
    {
        sealed partial class dr
        {
            /// <summary>
            /// Returns a ViewCell whose View is the grid, so the list can host it directly as a
            /// cell for one item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay rowDisplay = new global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay();
                global::Microsoft.Maui.Controls.BoxView boxView0 = new global::Microsoft.Maui.Controls.BoxView();
                global::Microsoft.Maui.Controls.Grid grid = new global::Microsoft.Maui.Controls.Grid();
                global::Microsoft.Maui.Controls.ViewCell viewCell = new global::Microsoft.Maui.Controls.ViewCell();

                // Row 0 sizes to the row display's content (Auto) and row 1 takes the remaining
                // space (Star), where the divider with its height request of 1 sits.
                grid.SetValue(global::Microsoft.Maui.Controls.Grid.RowDefinitionsProperty, new global::Microsoft.Maui.Controls.RowDefinitionCollection
                {
                    new global::Microsoft.Maui.Controls.RowDefinition (global::Microsoft.Maui.GridLength.Auto),
                    new global::Microsoft.Maui.Controls.RowDefinition (global::Microsoft.Maui.GridLength.Star)
                });

                rowDisplay.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
                // BackgroundColor="{StaticResource PrimaryWhite}"
                rowDisplay.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, FindResource("PrimaryWhite"));
                // FirstLabelText="{Binding FirstLabelText}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.FirstLabelTextProperty, "FirstLabelText");
                // SecondLabelText="{Binding SecondLabelText}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.SecondLabelTextProperty, "SecondLabelText");
                // ThirdLabelText="{Binding ThirdLabelText}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ThirdLabelTextProperty, "ThirdLabelText");
                // Sets decorations on all three labels to None rather than leaving them to the
                // control's own defaults.
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.FirstLabelTextDecorationsProperty, global::Microsoft.Maui.TextDecorations.None);
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.SecondLabelTextDecorationsProperty, global::Microsoft.Maui.TextDecorations.None);
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ThirdLabelTextDecorationsProperty, global::Microsoft.Maui.TextDecorations.None);
                // MainGridMargin="6,0,0,0"
                rowDisplay.MainGridMargin = new global::Microsoft.Maui.Thickness (6,0,0,0);
                // ChevronText="{Binding ChevronText}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ChevronTextProperty, "ChevronText");
                // ChevronVerticalOptions="Center"
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ChevronVerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
                // ThirdLabelTextStyle="{Binding TaskItemState, Converter={StaticResource TaskItemStateToStyleConvertor}}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ThirdLabelTextStyleProperty,
                    new global::Microsoft.Maui.Controls.Binding("TaskItemState", converter: (global::Microsoft.Maui.Controls.IValueConverter?)FindResource("TaskItemStateToStyleConvertor")));
                // ShowChevron="False"
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.ShowChevronProperty, false);

                // AutomationId="{Binding ItemId}"
                rowDisplay.SetBinding(global::Microsoft.Maui.Controls.Element.AutomationIdProperty, "ItemId");
                // Command="{Binding Source={x:Reference NewScheduledTasksContentPage}, Path=Model.NavigateToScheduleTaskDetails}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.CommandProperty,
                    new global::Microsoft.Maui.Controls.Binding("Model.NavigateToScheduleTaskDetails", source: (root as global::Microsoft.Maui.Controls.Element)?.FindByName<object>("NewScheduledTasksContentPage")));
                // CommandParameter="{Binding ItemId}"
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultThreeRowDisplay.CommandParameterProperty, "ItemId");

                // Before the grid gets the row display, the command is bound with an explicit
                // source, the element named NewScheduledTasksContentPage looked up from root,
                // because the cell's binding context is the item and not the page. If root is not
                // an Element, that lookup yields null.
                grid.Children.Add (rowDisplay);
                // The divider goes into row 1, below the row display in row 0.
                boxView0.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
                boxView0.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1D);
                // BackgroundColor="{StaticResource Color26}"
                boxView0.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, FindResource("Color26"));

                grid.Children.Add (boxView0);
                // The cast only changes the static type, since a Grid is already a View.
                viewCell.View = (global::Microsoft.Maui.Controls.View)grid;
                return viewCell;
            }

            /// <summary>
            /// Looks up a resource by key, first in root's own Resources and then in the
            /// application's, so a page-level entry with the same key wins over an application-wide
            /// one.
            /// </summary>
            object? FindResource(string key)
            {
                if (root is global::Microsoft.Maui.Controls.VisualElement element
                    && element.Resources.TryGetValue(key, out var pageValue))
                    return pageValue;
                // Comparing with true covers the case where Application.Current is null, since the
                // null-conditional call then yields null instead of true.
                if (global::Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out var appValue) == true)
                    return appValue;
                // A key missing from both dictionaries gives null, so the colour is set to null
                // and the converter cast yields a binding without a converter.
                return null;
            }
        }
    }
#nullable restore
}
