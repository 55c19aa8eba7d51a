using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Shimmer;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications
{
	public sealed partial class ConversationThreadPage : BaseAppPage<IConversationThreadPageViewModel>
	{
		private sealed partial class go
		{
			internal object LoadDataTemplate()
			{
				var placeholderGrid = new Grid
				{
					ColumnSpacing = 20,
					ColumnDefinitions =
					{
						new ColumnDefinition(new GridLength(65)),
						new ColumnDefinition(GridLength.Star),
						new ColumnDefinition(new GridLength(65))
					},
					RowDefinitions =
					{
						new RowDefinition(GridLength.Star),
						new RowDefinition(GridLength.Star),
						new RowDefinition(GridLength.Star),
						new RowDefinition(GridLength.Star)
					}
				};

				var leftAvatar = new BoxView
				{
					Margin = new Thickness(20, 0, 0, 0),
					WidthRequest = 56,
					HeightRequest = 56,
					CornerRadius = new CornerRadius(8),
					HorizontalOptions = LayoutOptions.Start,
					BackgroundColor = Colors.Gray,
					InputTransparent = true
				};
				Grid.SetRow(leftAvatar, 0);
				Grid.SetColumn(leftAvatar, 0);
				Grid.SetRowSpan(leftAvatar, 2);
				placeholderGrid.Children.Add(leftAvatar);

				var topShortLine = new BoxView
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = Colors.Gray,
					HeightRequest = 11,
					WidthRequest = 60,
					InputTransparent = true
				};
				Grid.SetRow(topShortLine, 0);
				Grid.SetColumn(topShortLine, 1);
				placeholderGrid.Children.Add(topShortLine);

				var topLongLine = new BoxView
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = Colors.Gray,
					Margin = new Thickness(0, 0, 0, 14),
					HeightRequest = 30,
					WidthRequest = 250,
					InputTransparent = true
				};
				Grid.SetRow(topLongLine, 1);
				Grid.SetColumn(topLongLine, 1);
				placeholderGrid.Children.Add(topLongLine);

				var bottomShortLine = new BoxView
				{
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = Colors.Gray,
					HeightRequest = 11,
					WidthRequest = 60,
					InputTransparent = true
				};
				Grid.SetRow(bottomShortLine, 2);
				Grid.SetColumn(bottomShortLine, 1);
				placeholderGrid.Children.Add(bottomShortLine);

				var bottomLongLine = new BoxView
				{
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = Colors.Gray,
					Margin = new Thickness(0, 0, 0, 14),
					HeightRequest = 30,
					WidthRequest = 250,
					InputTransparent = true
				};
				Grid.SetRow(bottomLongLine, 3);
				Grid.SetColumn(bottomLongLine, 1);
				placeholderGrid.Children.Add(bottomLongLine);

				var rightAvatar = new BoxView
				{
					Margin = new Thickness(0, 0, 20, 0),
					WidthRequest = 56,
					HeightRequest = 56,
					CornerRadius = new CornerRadius(8),
					HorizontalOptions = LayoutOptions.End,
					BackgroundColor = Colors.Gray,
					InputTransparent = true
				};
				Grid.SetRow(rightAvatar, 2);
				Grid.SetColumn(rightAvatar, 2);
				Grid.SetRowSpan(rightAvatar, 2);
				placeholderGrid.Children.Add(rightAvatar);

				var shimmer = new SfShimmer
				{
					InputTransparent = true,
					IsActive = true,
					CustomView = placeholderGrid
				};
				if (root.Resources.TryGetValue("PrimaryWhite", out var primaryWhite)
					|| (Application.Current != null && Application.Current.Resources.TryGetValue("PrimaryWhite", out primaryWhite)))
				{
					shimmer.SetValue(VisualElement.BackgroundColorProperty, primaryWhite);
				}

				var container = new Grid
				{
					HeightRequest = 140,
					InputTransparent = true
				};
				container.Children.Add(shimmer);
				return container;
			}
		}
	}
}
