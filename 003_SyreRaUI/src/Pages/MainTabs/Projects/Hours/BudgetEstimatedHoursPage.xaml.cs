using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.Hours;

/// <summary>
/// Represents a page that displays budget estimated hours for a project.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BudgetEstimatedHoursPage : BaseAppPage<IBudgetEstimatedHoursPageViewModel>
{

    /// <summary>
    /// Initializes a new instance of the <see cref="BudgetEstimatedHoursPage"/> class.
    /// </summary>
    public BudgetEstimatedHoursPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The title view is rebuilt on every appearance so it picks up the current PageTitle and
    /// PageSubTitle, which OnDisappearing clears.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        var titleView = new Components.Toolbar.SyreRaTitleView
        {
            Title = Model.PageTitle,
            SubTitle = Model.PageSubTitle
        };
        NavigationPage.SetTitleView(this, titleView);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Clearing the title and subtitle on close means a later visit shows nothing stale until
        // the view model sets them again.
        Model.PageTitle = string.Empty;
        Model.PageSubTitle = string.Empty;
    }
}
