/*
 * Builds the cell template for schedule tasks on the calendar page and initializes the view model
 * before the base appearing logic runs. Each cell puts a two-row display inside a rounded border,
 * then inside a padded stack with a spacer, and binds its texts and tap command. Style and colour
 * lookups check the page's resources before the application's.
 */
#nullable enable
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using Microsoft.Maui.Controls.Shapes;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

public sealed partial class ScheduleCalendarPage : BaseAppPage<IScheduleCalendarPageViewModel>
{
	#region Protected Methods

	protected override async Task OnNextAppearingAsync()
	{
		// Awaited before the base call, so the base handling runs only after initialization has
		// finished.
		await ViewModel.InitializeAsync();
		await base.OnNextAppearingAsync();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Each cell gets a new display whose bindings read the item's EventName, SecondaryText,
	/// ChevronText and ItemId.
	/// </summary>
	private DataTemplate CreateScheduleTaskTemplate() => new(() =>
	{
		var rowDisplay = new DefaultTwoRowDisplay();
		rowDisplay.SetValue(VisualElement.BackgroundColorProperty, FindResource("DarkTextGrayColor"));
		rowDisplay.SetValue(DefaultTwoRowDisplay.PrimaryTextStyleProperty, FindResource("IncompleteScheduleTaskTitleBoldStyle"));
		rowDisplay.SetBinding(DefaultTwoRowDisplay.PrimaryTextProperty, new Binding("EventName"));
		rowDisplay.SetValue(DefaultTwoRowDisplay.SecondaryTextStyleProperty, FindResource("IncompleteScheduleTaskSubTitleStyle"));
		rowDisplay.SetBinding(DefaultTwoRowDisplay.SecondaryTextProperty, new Binding("SecondaryText"));
		rowDisplay.SetValue(DefaultTwoRowDisplay.ChevronVerticalOptionsProperty, LayoutOptions.Center);
		rowDisplay.SetValue(DefaultTwoRowDisplay.ShowImageGridProperty, false);
		rowDisplay.SetValue(DefaultTwoRowDisplay.LabelVerticalOptionsProperty, LayoutOptions.Center);
		rowDisplay.SetValue(DefaultTwoRowDisplay.DecorationTextStyleProperty, FindResource("WhiteSecondaryTextStyle"));
		rowDisplay.SetBinding(DefaultTwoRowDisplay.DecorationTextProperty, new Binding("ChevronText"));
		rowDisplay.SetValue(DefaultTwoRowDisplay.CellGridBackgroundColorProperty, FindResource("DarkTextGrayColor"));
		// The source is the page, so the command comes from the page's BindingContext and not from
		// the item. The item's ItemId is passed as the parameter.
		rowDisplay.SetBinding(DefaultTwoRowDisplay.CommandProperty, new Binding("BindingContext.NavigateToScheduleTaskDetails", source: this));
		rowDisplay.SetBinding(DefaultTwoRowDisplay.CommandParameterProperty, new Binding("ItemId"));

		var border = new Border
		{
			StrokeThickness = 0,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
			Content = rowDisplay
		};

		var layout = new VerticalStackLayout { Padding = new Thickness(0, 0, 6, 0) };
		layout.Children.Add(border);
		// The 6-high BoxView and the 6 right padding space out the rows.
		layout.Children.Add(new BoxView { HeightRequest = 6 });

		return new ViewCell { View = layout };
	});

	private object? FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;

		// Returns null when the key is missing here too, or when there is no current application.
		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}

	#endregion
}
