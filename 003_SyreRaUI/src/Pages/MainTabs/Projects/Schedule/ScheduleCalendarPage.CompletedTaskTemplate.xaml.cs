/*
 * Builds, in code, the visual row that the schedule calendar page uses for each completed task. A
 * nested helper holds the owning page, looks up styles and colors first in the page's resources
 * and then in the application's, and assembles a fresh view tree on each call. The row is a
 * two-line display with a chevron, placed inside a rounded border with a small spacer below it,
 * all wrapped in a ViewCell. Text and the item id bind to each item's own binding context, while
 * the tap command binds to the view model of the element named ScheduleCalendarContentPage.
 */
#pragma warning disable

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule
{
    public sealed partial class ScheduleCalendarPage : global::SyreRa.UI.Pages.BaseAppPage<global::SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.IScheduleCalendarPageViewModel>
    {
        /// <summary>
        /// Only needs to be constructed with the page before LoadDataTemplate is called, because
        /// resource lookups and the command source both go through that page.
        /// </summary>
        private sealed class CompletedTaskRowTemplate
        {
            private readonly ScheduleCalendarPage page;

            internal CompletedTaskRowTemplate(ScheduleCalendarPage page)
            {
                this.page = page;
            }

            /// <summary>
            /// The page is checked before the application, so a page-level key overrides an
            /// application-level key with the same name; a key found in neither place yields null.
            /// </summary>
            private object FindResource(string key)
            {
                if (page.Resources.TryGetValue(key, out var value))
                    return value;
                // Application.Current is checked first so that the lookup does not throw when no
                // application instance is set.
                if (global::Microsoft.Maui.Controls.Application.Current != null
                    && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }

            /// <summary>
            /// Each call creates a new, unshared tree, so every row gets its own controls and
            /// bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay rowDisplay = new global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay();
                rowDisplay.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, FindResource("Color26"));
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.PrimaryTextStyleProperty, FindResource("CompletedScheduleTaskTitleBoldStyle"));
                // These bindings have no explicit source, so they resolve against the row's
                // inherited binding context, which is the task item.
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.PrimaryTextProperty, new global::Microsoft.Maui.Controls.Binding("EventName"));
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.SecondaryTextStyleProperty, FindResource("CompletedScheduleTaskSubTitleStyle"));
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.SecondaryTextProperty, new global::Microsoft.Maui.Controls.Binding("SecondaryText"));
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.ChevronVerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.ShowImageGridProperty, false);
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.LabelVerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.DecorationTextProperty, new global::Microsoft.Maui.Controls.Binding("ChevronText"));
                rowDisplay.SetValue(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.CellGridBackgroundColorProperty, FindResource("Color26"));
                // The item does not carry the command, so this binding reads
                // NavigateToScheduleTaskDetails through BindingContext of the named page element
                // instead.
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.CommandProperty, new global::Microsoft.Maui.Controls.Binding("BindingContext.NavigateToScheduleTaskDetails", source: page.FindByName("ScheduleCalendarContentPage")));
                // ItemId is passed as the command parameter, which tells the shared command which
                // task was tapped.
                rowDisplay.SetBinding(global::SyreRa.Components.RowDisplays.DefaultTwoRowDisplay.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("ItemId"));
                global::Microsoft.Maui.Controls.Border border = new global::Microsoft.Maui.Controls.Border();
                border.SetValue(global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, new global::Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new global::Microsoft.Maui.CornerRadius(10),
                });
                border.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, rowDisplay);
                global::Microsoft.Maui.Controls.VerticalStackLayout verticalStackLayout = new global::Microsoft.Maui.Controls.VerticalStackLayout();
                // The padding of 6 on the right matches the 6-unit spacer below, giving the
                // rounded card an even gap on both sides.
                verticalStackLayout.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0,0,6,0));
                verticalStackLayout.Children.Add(border);
                global::Microsoft.Maui.Controls.BoxView boxView = new global::Microsoft.Maui.Controls.BoxView();
                // This empty 6-unit-high box keeps consecutive cards from touching.
                boxView.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 6.0);
                verticalStackLayout.Children.Add(boxView);
                global::Microsoft.Maui.Controls.ViewCell viewCell = new global::Microsoft.Maui.Controls.ViewCell();
                viewCell.View = verticalStackLayout;
                return viewCell;
            }
        }
    }
}
