/*
 * Builds the list row template in code rather than markup. Each row is a view cell wrapping a
 * single-line row display whose primary text and automation id are bound to the item's Description
 * and TypeId. Sizes are fixed, the image grid and decoration text are hidden, and the background
 * comes from the app's Color10 resource when one is found.
 */
using Microsoft.Maui.Controls;
using SyreRa.Components.Enums;
using SyreRa.Components.RowDisplays;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

public partial class MediaUploaderPage : global::SyreRa.UI.Pages.BaseAppPage<global::SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared.IMediaUploaderPageViewModel>
{
    private sealed partial class RowTemplateLoader
    {
        /// <summary>
        /// Creates a new cell and display on every call, so rows never share one view instance.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var rowDisplay = new DefaultOneRowDisplay();
            var cell = new ViewCell();
            // Gives each cell its own name scope, so names registered inside one row stay separate
            // from other rows.
            NameScope.SetNameScope(cell, new NameScope());

            // Height="40"
            cell.Height = 40d;

            // BackgroundColor="{StaticResource Color10}"
            if (Application.Current != null && Application.Current.Resources.TryGetValue("Color10", out var backgroundColor))
            {
                // Skipped when no application is running or the key is absent, leaving the
                // display's default background.
                rowDisplay.SetValue(VisualElement.BackgroundColorProperty, backgroundColor);
            }

            // PrimaryText="{Binding Description}"
            rowDisplay.SetBinding(DefaultOneRowDisplay.PrimaryTextProperty, "Description");
            // PrimaryTextAutomationId="primaryTextDisplay"
            rowDisplay.PrimaryTextAutomationId = "primaryTextDisplay";
            // ShowImageGrid="False"
            rowDisplay.ShowImageGrid = false;
            // HeightRequest="53"
            rowDisplay.HeightRequest = 53d;
            // ShowDecorationText="False"
            rowDisplay.ShowDecorationText = false;
            // RowBalance="Decoration"
            rowDisplay.SetValue(DefaultOneRowDisplay.RowBalanceProperty, RowDisplayTextBalance.Decoration);
            // VerticalOptions="Center"
            rowDisplay.VerticalOptions = LayoutOptions.Center;
            // AutomationId="{Binding TypeId}"
            rowDisplay.SetBinding(Element.AutomationIdProperty, "TypeId");
            // PrimaryTextLabelWidth="300"
            rowDisplay.PrimaryTextLabelWidth = 300d;
            // RightImageHeight="11"
            rowDisplay.RightImageHeight = 11d;
            // RightImageWidth="13"
            rowDisplay.RightImageWidth = 13d;

            // The bindings above resolve against each row's item once the list sets it as the
            // cell's binding context.
            cell.View = rowDisplay;
            return cell;
        }
    }
}
