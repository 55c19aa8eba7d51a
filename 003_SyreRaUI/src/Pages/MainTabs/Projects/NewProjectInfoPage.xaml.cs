/*
 * Builds a page for an INewProjectInfoPageViewModel, which passes its view model and target page
 * id to BaseAppPage and then loads its compiled XAML content.
 */
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Selectors;
using Syncfusion.Maui.Shimmer;

namespace SyreRa.UI.Pages.MainTabs.Projects;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewProjectInfoPage : BaseAppPage<INewProjectInfoPageViewModel>
{
    /// <summary>
    /// The parameterless constructor passes default for both the view model and the page id.
    /// </summary>
    public NewProjectInfoPage() : this(default, default)
    {
    }

    public NewProjectInfoPage(INewProjectInfoPageViewModel model = default, string toPageId = default) : base(model, toPageId)
    {
        InitializeComponent();
    }
}
