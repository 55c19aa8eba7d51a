/*
 * Builds a 40-unit-high list group header cell. The cell holds a grid with a themed background and
 * a one-row header display. The header's text, plus-icon visibility and icon command come from
 * bindings, and its resources are looked up through FindResource.
 */
using Microsoft.Maui.Controls;
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

namespace SyreRa.UI.Pages.MainTabs.Contacts
{
	public partial class ContactDetailsPage : BaseAppPage<IContactDetailsPageViewModel>
	{
		private sealed partial class fw
		{
			internal object LoadDataTemplate()
			{
				DefaultOneRowHeaderDisplay headerDisplay = new DefaultOneRowHeaderDisplay();
				Grid grid = new Grid();
				ViewCell viewCell = new ViewCell
				{
					Height = 40
				};

				grid.SetValue(VisualElement.BackgroundColorProperty, FindResource("Color07"));

				// Text comes from the group key's Item1, upper-cased; visibility comes from Item2.
				headerDisplay.SetBinding(DefaultOneRowHeaderDisplay.HeaderTextProperty, new Binding("Key.Item1", converter: (IValueConverter)FindResource("StringToUpperCaseString")));
				headerDisplay.RightImageAutomationId = "AddGroupItemIcon";
				headerDisplay.SetValue(DefaultOneRowHeaderDisplay.RightImageSourceProperty, "ic_plus.png");
				headerDisplay.SetBinding(DefaultOneRowHeaderDisplay.RightImageVisibilityProperty, new Binding("Key.Item2"));
				// The source is the named page element rather than the group's binding context, so
				// the command resolves against the page's model.
				headerDisplay.SetBinding(DefaultOneRowHeaderDisplay.RightImageCommandProperty, new Binding("Model.NavigateToAddOpportunity", source: ((Element)root).FindByName<object>("ContactDetailsContentPage")));

				grid.Children.Add(headerDisplay);

				viewCell.View = grid;
				return viewCell;
			}

			private object FindResource(string key)
			{
				// Page resources take precedence over application resources with the same key;
				// null is returned when neither has the key.
				if (root is VisualElement element && element.Resources.TryGetValue(key, out object pageValue))
				{
					return pageValue;
				}

				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
				{
					return appValue;
				}

				return null;
			}
		}
	}
}
