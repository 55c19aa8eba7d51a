/*
 * Builds a milestone row template and gives it, together with a partial-progress template, to the
 * template selector stored in the page's resources. Each row wraps a progress display in a
 * ViewCell, binds it to Name, FinishDate and PercentComplete, and colors it from page or
 * application resources.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Selectors;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace SyreRa.UI.Pages.MainTabs.Projects;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewProjectInfoPage : BaseAppPage<INewProjectInfoPageViewModel>
{
    public NewProjectInfoPage()
    {
        // This must run first, because the resource lookup below would fail before the XAML
        // resources exist.
        InitializeComponent();
        // The milestone list is a ListView, whose rows must be cells: the selector takes the
        // cell templates built here (full progress and partial progress rows).
        var selector = (ProjectMilestoneTemplateSelector)Resources["Selector"];
        selector.FullMilestoneTemplate = CreateProjectProgressTemplate();
        selector.PartialMilestoneTemplate = CreatePartialProgressTemplate();
    }

    private DataTemplate CreateProjectProgressTemplate()
    {
        return new DataTemplate(() =>
        {
            var progressDisplay = new DefaultOneRowProgressDisplay
            {
                AutomationId = "fullProgressDisplay",
                HeightRequest = 65d
            };
            progressDisplay.SetBinding(DefaultOneRowProgressDisplay.FirstLabelDisplayProperty, "Name");
            progressDisplay.SetBinding(DefaultOneRowProgressDisplay.ThirdLabelDisplayProperty, "FinishDate");
            progressDisplay.SetBinding(DefaultOneRowProgressDisplay.ProgressPercentageProperty, "PercentComplete");

            // If "Color10" is missing or is not a Color, the row keeps its default background.
            if (TryFindResource("Color10", out var background) && background is Color backgroundColor)
            {
                progressDisplay.BackgroundColor = backgroundColor;
            }

            return new ViewCell { View = progressDisplay };
        });
    }

    /// <summary>
    /// Page resources are checked before application resources, so a page-level key wins; on a miss
    /// it returns false with a null value.
    /// </summary>
    private bool TryFindResource(string key, out object value)
    {
        if (Resources != null && Resources.TryGetValue(key, out value))
        {
            return true;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return true;
        }

        value = null;
        return false;
    }
}
