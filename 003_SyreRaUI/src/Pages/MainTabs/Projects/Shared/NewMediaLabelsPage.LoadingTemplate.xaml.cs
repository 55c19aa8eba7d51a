/*
 * Builds a static loading layout of image and caption placeholder boxes, one per grid column;
 * LoadLoadingTemplate sizes the columns by device idiom, then places each cell from
 * CreateLoadingPlaceholder by its column index.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared
{
	public partial class NewMediaLabelsPage : BaseAppPage<INewMediaLabelsPageViewModel>
	{
		private const int LoadingPlaceholderCount = 5;

		private static object LoadLoadingTemplate()
		{
			Grid grid = new Grid();
			// Phones get 3 equal columns and tablets 5; any other idiom leaves the grid with no
			// column definitions.
			if (DeviceInfo.Idiom == DeviceIdiom.Phone)
			{
				grid.ColumnDefinitions = CreateStarColumns(3);
			}
			else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
			{
				grid.ColumnDefinitions = CreateStarColumns(5);
			}
			// Placeholders go to columns 0 through 4, one per index, whatever column count was set
			// above.
			for (int column = 0; column < LoadingPlaceholderCount; column++)
			{
				grid.Children.Add(CreateLoadingPlaceholder(column));
			}
			return grid;
		}

		private static ColumnDefinitionCollection CreateStarColumns(int count)
		{
			ColumnDefinition[] columns = new ColumnDefinition[count];
			for (int index = 0; index < count; index++)
			{
				// Star columns split the width equally, so 3 columns each take a third.
				columns[index] = new ColumnDefinition(GridLength.Star);
			}
			return new ColumnDefinitionCollection(columns);
		}

		private static Grid CreateLoadingPlaceholder(int column)
		{
			Grid placeholder = new Grid
			{
				RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(60.0)), new RowDefinition(new GridLength(18.0))),
				RowSpacing = 32.0
			};
			Grid.SetColumn(placeholder, column);
			BoxView imageBox = new BoxView
			{
				WidthRequest = 60.0,
				HeightRequest = 80.0
			};
			placeholder.Children.Add(imageBox);
			BoxView captionBox = new BoxView
			{
				WidthRequest = 85.0,
				HeightRequest = 18.0
			};
			// Row 1 is the 18-unit row, so the caption sits below the image box, which stays in
			// default row 0.
			Grid.SetRow(captionBox, 1);
			placeholder.Children.Add(captionBox);
			return placeholder;
		}
	}
}
