/*
 * Shows a selection option's details and builds the rows of its estimate user column list in code:
 * each row is a grid holding a one-row display bound to PrimaryText and ChevronText, styled from
 * page or application resources.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

public partial class SelectionOptionDetailsPage : BaseAppPage<ISelectionOptionDetailsPageViewModel>
{
	public SelectionOptionDetailsPage()
	{
		// Must run first, since it creates OptionEstimateUserColumnList before the template is
		// assigned.
		InitializeComponent();
		// The option's estimate user columns take their rows from LoadDataTemplate.
		OptionEstimateUserColumnList.ItemTemplate = new DataTemplate(LoadDataTemplate);
	}

	/// <summary>
	/// The DataTemplate calls this for each row it creates, so every row gets its own grid and
	/// view.
	/// </summary>
	object LoadDataTemplate()
	{
		Grid grid = new Grid();
		DefaultOneRowDisplay view = new ();
		view.SetBinding(DefaultOneRowDisplay.PrimaryTextProperty, new Binding("PrimaryText"));
		view.SetBinding(DefaultOneRowDisplay.DecorationTextProperty, new Binding("ChevronText"));
		view.Padding = new Thickness(6, 0, 6, 0);
		view.SetValue(DefaultOneRowDisplay.PrimaryTextStyleProperty, FindStaticResource("DefaultTextStyle"));
		view.SetValue(DefaultOneRowDisplay.DecorationTextStyleProperty, FindStaticResource("DefaultTextStyle"));
		grid.Children.Add(view);
		return grid;
	}

	/// <summary>
	/// Page resources win over application resources; null comes back when there is no current
	/// application.
	/// </summary>
	object FindStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current?.Resources[key];
	}
}
