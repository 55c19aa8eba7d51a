using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Pages.MainTabs.Projects;

public partial class NewProjectInfoPage : BaseAppPage<INewProjectInfoPageViewModel>
{
	/// <summary>
	/// Builds the row template that shows a project's name and its completion percentage.
	/// </summary>
	private DataTemplate CreatePartialProgressTemplate()
	{
		// The factory runs for each row, so every row gets its own display.
		return new DataTemplate(() =>
		{
			var rowDisplay = new DefaultOneRowDisplay();
			rowDisplay.AutomationId = "partialProgressDisplay";
			rowDisplay.HeightRequest = 50d;
			rowDisplay.SetBinding(DefaultOneRowDisplay.PrimaryTextProperty, new Binding("Name"));
			rowDisplay.SetValue(DefaultOneRowDisplay.PrimaryTextStyleProperty, FindStaticResource("ProgressPercentGrayLabelStyle"));
			rowDisplay.SetBinding(DefaultOneRowDisplay.DecorationTextProperty, new Binding("PercentLiteral"));
			// The style is recomputed from PercentComplete for each row, while the name keeps one
			// fixed style.
			rowDisplay.SetBinding(
				DefaultOneRowDisplay.DecorationTextStyleProperty,
				new Binding("PercentComplete", converter: FindStaticResource("PercentageToLabelStyleConverter") as IValueConverter));
			rowDisplay.PrimaryTextLabelWidth = 175d;
			rowDisplay.DecorationTextAutomationId = "chevronTextDisplay";

			return new ViewCell { View = rowDisplay };
		});
	}

	/// <summary>
	/// Looks up a resource on this page first, then in the application's resources.
	/// </summary>
	private object? FindStaticResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
		{
			return value;
		}

		// Application.Current can be null, and comparing with true treats that as not found. A key
		// on this page wins over the same key in app resources.
		if (Application.Current?.Resources.TryGetValue(key, out value) == true)
		{
			return value;
		}

		return null;
	}
}
