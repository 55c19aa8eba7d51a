/*
 * Each time this page appears, it puts a title bar with the translated "Hours" title and the view
 * model's subtitle in the navigation bar, and it clears that subtitle when the page disappears.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.Components.Toolbar;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Pages;

namespace SyreRa.UI.Pages.MainTabs.Projects.Hours;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BudgetedHoursPage : BaseAppPage<IBudgetedHoursPageViewModel>
{
	public BudgetedHoursPage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		// The subtitle is read only here, so the model must hold it before the page appears.
		SyreRaTitleView titleBar = new()
		{
			Title = TranslateExtension.GetValue("Hours", false, false),
			SubTitle = this.Model.PageSubTitle
		};

		NavigationPage.SetTitleView(this, titleBar);
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();

		// Unless the model is given a new subtitle, the page shows an empty one the next time it
		// appears.
		this.Model.PageSubTitle = string.Empty;
	}
}
