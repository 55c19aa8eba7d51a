/*
 * Builds the budgeted-hour details page from its markup and empties the view model's title each
 * time the page disappears.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;

namespace SyreRa.UI.Pages.MainTabs.Projects.Hours;

public partial class BudgetedHourDetailsPage : BaseAppPage<IBudgetedHourDetailsPageViewModel>
{
	public BudgetedHourDetailsPage()
	{
		InitializeComponent();
	}

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // This runs after the base call, so the empty title is the last change made when the page
        // disappears.
        Model.PageTitle = string.Empty;
    }
}
