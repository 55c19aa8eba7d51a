/*
 * Builds the mobile toolbar that offers the shape annotation tools and passes the user's choice to
 * the PDF viewer. The constructor fills an overlay toolbar from a name-to-glyph dictionary through
 * AddItems. It then attaches tap, touch, long-press, scroll and property-change handlers and
 * creates two gradient indicators that hint at further scrollable items. A tap on a tool sets the
 * viewer's annotation mode and asks it to render that shape's secondary edit toolbar, which is
 * created the first time it is needed. The scroll offset recorded by one handler is later used to
 * place long-press tooltips, and DisposeItem takes the three toolbars apart.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
	/// <summary>
	/// Used to represent shape annotations toolbar view in mobile view.
	/// </summary>
	internal class ShapeAnnotationsToolbarView : Toolbar
    {
		/// <summary>
		/// Pdf viewer.
		/// </summary>
		private SfPdfViewer pdfViewer;

		/// <summary>
		/// Indicator shown at the end of the toolbar while more items can be scrolled into view.
		/// </summary>
		internal Grid? ScrollableIndicatorEnd;

		/// <summary>
		/// Indicator shown at the start of the toolbar while more items can be scrolled into view.
		/// </summary>
		internal Grid? ScrollableIndicatorStart;

		/// <summary>
		/// Determines whether it return scrollable or not
		/// </summary>
		private bool isScrollable;

		/// <summary>
		/// Determines the scroll values
		/// </summary>
		private double scrollX;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeAnnotationsToolbarView"/>
		/// </summary>
		/// <param name="pdfViewer">PdfViewer reference.</param>
		public ShapeAnnotationsToolbarView(SfPdfViewer pdfViewer)
		{
			this.Name = "ShapeAnnotationsToolbar";

			// Must be assigned before AddItems runs, because AddItems reads the viewer's
			// FlowDirection to decide whether the back icon is mirrored.
			this.pdfViewer = pdfViewer;

			// overlay toolbar initialization
			this.OverlayToolbar = new SfOverlayToolbar();

			// Both item collections must exist before AddItems. Its calls on TrailingItems use
			// null-conditional access, so a missing collection would make buttons silently not
			// appear.
			this.OverlayToolbar!.TrailingItems = new ObservableCollection<SfToolbarItem>();

			this.OverlayToolbar.LeadingItems = new ObservableCollection<SfToolbarItem>();
			// Items must also exist before AddItems, which calls AddExistingItem through a
			// null-conditional and would otherwise register nothing.
			this.Items = new ToolbarItemCollection(this);

			// The keys are the item names that ShapeAnnotationsToolbar_Tapped and ShowTooltip
			// compare against, and the values are icon glyphs. AddItems treats the
			// "ShapeToolbarBackIcon" key separately and turns it into the back icon rather than a
			// tool button.
			Dictionary<string, string> shapeToolbarItems = new Dictionary<string, string>();

			// back toolbar icon
			shapeToolbarItems.Add("ShapeToolbarBackIcon", ToolbarMaterialFontName.BackIcon);

			// add line annotation icon
			shapeToolbarItems.Add("Line", ToolbarMaterialFontName.Line);

			// add arrow annotation icon
			shapeToolbarItems.Add("Arrow", ToolbarMaterialFontName.Arrow);

			// add rectangle annotation icon
			shapeToolbarItems.Add("Rectangle", ToolbarMaterialFontName.Rectangle);

			// add circle annotation icon
			shapeToolbarItems.Add("Circle", ToolbarMaterialFontName.Circle);

			// add polygon annotation icon
			shapeToolbarItems.Add("Polygon", ToolbarMaterialFontName.Polygon);

			// add polyline annotation icon
			shapeToolbarItems.Add("Polyline", ToolbarMaterialFontName.Polyline);

			// add cloud annotation icon
			shapeToolbarItems.Add("Cloud", ToolbarMaterialFontName.Cloud);
			// Runs after both overlay collections and Items exist, and after pdfViewer is set.
			this.AddItems(shapeToolbarItems);
			this.OverlayToolbar.Background = (Brush)this.pdfViewer.MobileToolbarBackgroundColor;

			// Add item selected event
			this.OverlayToolbar.Tapped += ShapeAnnotationsToolbar_Tapped;
			// Touch only recolours the pressed item's background. The action for a tool comes from
			// Tapped.
			this.OverlayToolbar.Touch += ShapeAnnotationsToolbar_Touch;
			this.OverlayToolbar.LongPressed += OverlayToolbar_LongPressed;
			// Records the latest horizontal offset, which ShowTooltip uses to shift tooltip
			// positions.
			this.OverlayToolbar.ScrollChanged += OverlayToolbar_ScrollChanged;
			// Property changes on the overlay (its Parent or IsVisible) switch the scroll
			// indicators on and off.
			this.OverlayToolbar.PropertyChanged += ScrollableToolbar_PropertyChanged;
            // Called last so that the overlay exists. It attaches the scroll handler and adds the
            // indicators to the grid only if the overlay is visible at this point.
            ScrollableIndicator();

        }

        private void OverlayToolbar_ScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
			// Stored so that ShowTooltip can convert an item's content position into a position on
			// screen.
			this.scrollX = e.ScrollX;

			// True for any non-negative offset, including 0, once a scroll event has arrived.
			// Until the first event it keeps its default of false, and ShowTooltip then applies no
			// scroll correction.
			isScrollable = e.ScrollX >= 0;
        }


		/// <summary>
		/// Used to Dispose Item.
		/// </summary>
		internal void DisposeItem()
		{
			// Detaches the tap, touch and property-changed handlers that the constructor attached.
			if (this.OverlayToolbar != null)
			{
				this.OverlayToolbar.Tapped -= ShapeAnnotationsToolbar_Tapped;
				this.OverlayToolbar.Touch -= ShapeAnnotationsToolbar_Touch;
				this.OverlayToolbar.PropertyChanged -= ScrollableToolbar_PropertyChanged;
			}

			// Each of the scrollable, fixed and overlay toolbars is taken apart the same way.
			// Views are detached from leading, trailing and main items, the collections are
			// cleared, and the reference is dropped. The view loop runs only when all three
			// collections are non-null.
			if (this.ScrollableToolbar?.TrailingItems != null && this.ScrollableToolbar.LeadingItems != null && this.ScrollableToolbar.Items != null)
			{
				for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
				{
					var item = this.ScrollableToolbar.TrailingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
				{
					var item = this.ScrollableToolbar.LeadingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
				{
					var item = this.ScrollableToolbar.Items[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}
			}

			// Clearing happens after the views are detached, so the loops above still see every
			// item.
			this.ScrollableToolbar?.Items?.Clear();
			this.ScrollableToolbar?.TrailingItems?.Clear();
			this.ScrollableToolbar?.LeadingItems?.Clear();
			this.ScrollableToolbar?.Clear();
			this.ScrollableToolbar = null;

			if (this.FixedToolbar?.TrailingItems != null && this.FixedToolbar.LeadingItems != null && this.FixedToolbar.Items != null)
			{
				for (int i = 0; i < this.FixedToolbar.TrailingItems.Count; i++)
				{
					var item = this.FixedToolbar.TrailingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.FixedToolbar.LeadingItems.Count; i++)
				{
					var item = this.FixedToolbar.LeadingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
				{
					var item = this.FixedToolbar.Items[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}
			}

			this.FixedToolbar?.Items?.Clear();
			this.FixedToolbar?.TrailingItems?.Clear();
			this.FixedToolbar?.LeadingItems?.Clear();
			this.FixedToolbar?.Clear();
			this.FixedToolbar = null;

			if (this.OverlayToolbar?.TrailingItems != null && this.OverlayToolbar.LeadingItems != null && this.OverlayToolbar.Items != null)
			{
				for (int i = 0; i < this.OverlayToolbar.TrailingItems.Count; i++)
				{
					var item = this.OverlayToolbar.TrailingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.OverlayToolbar.LeadingItems.Count; i++)
				{
					var item = this.OverlayToolbar.LeadingItems[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}

				for (int i = 0; i < this.OverlayToolbar.Items.Count; i++)
				{
					var item = this.OverlayToolbar.Items[i];
					if (item != null && item.View != null)
					{
						item.View = null;
						item = null;
					}
				}
			}

			// The overlay gets extra teardown. Its collections are cleared and set to null, then
			// it is disposed and emptied, and its handler is disconnected before Handler is set to
			// null.
			this.OverlayToolbar?.Items?.Clear();
			this.OverlayToolbar?.TrailingItems?.Clear();
			this.OverlayToolbar?.LeadingItems?.Clear();
			if (this.OverlayToolbar?.Items != null)
			{
				this.OverlayToolbar.Items = null;
			}

			if (this.OverlayToolbar?.TrailingItems != null)
			{
				this.OverlayToolbar.TrailingItems = null;
			}

			if (this.OverlayToolbar?.LeadingItems != null)
			{
				this.OverlayToolbar.LeadingItems = null;
			}

			this.OverlayToolbar?.Dispose();
			this.OverlayToolbar?.Children.Clear();
			this.OverlayToolbar?.Clear();
			// DisconnectHandler has to run while Handler is still set, which is why it comes
			// before the assignment below.
			this.OverlayToolbar?.Handler?.DisconnectHandler();
			if (this.OverlayToolbar != null) this.OverlayToolbar.Handler = null;
			this.OverlayToolbar = null;
			this.FixedToolbarView = null;
			// The indicator grids are emptied and released. The gradient brushes built in
			// ScrollableIndicator go with them.
			this.ScrollableIndicatorEnd?.Children.Clear();
			this.ScrollableIndicatorEnd?.Clear();
			this.ScrollableIndicatorEnd = null;
			this.ScrollableIndicatorStart?.Children.Clear();
			this.ScrollableIndicatorStart?.Clear();
			this.ScrollableIndicatorStart = null;
		}
		/// <summary>
		/// Add items to toolbar.
		/// </summary>
		/// <param name="items">Toolbar items.</param>
		internal void AddItems(Dictionary<string, string> items)
		{
			foreach (KeyValuePair<string, string> pair in items)
			{
				ToolbarButtonIcon toolbarButton = new (pair.Value);
				// The back entry becomes the overlay's BackIcon only when an overlay exists. Every
				// other key becomes a tool button.
				if (pair.Key.Equals("ShapeToolbarBackIcon") && this.OverlayToolbar != null)
				{
					this.OverlayToolbar.BackIcon = toolbarButton;
					if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
					{
						// In right-to-left layouts the back glyph is turned 180 degrees so that it
						// is mirrored.
						this.OverlayToolbar.BackIcon.Rotation = 180;
					}

					// The back icon gets its own gesture recognizer, so its tap goes to
					// TapGestureRecognizer_Tapped rather than through the toolbar's Tapped event.
					TapGestureRecognizer tapGesture = new ();
					tapGesture.Tapped += TapGestureRecognizer_Tapped;
					this.OverlayToolbar.BackIcon.GestureRecognizers.Add(tapGesture);
				}
				else
				{
					// Tablets get 24 units of horizontal margin and other devices 16. Both use 12
					// units vertically.
					toolbarButton.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(24, 12, 24, 12): new Thickness(16, 12, 16, 12);
					// The same button view is added to the overlay's trailing items and, wrapped
					// as a ToolbarItem, to Items. Both use pair.Key as the name that the handlers
					// later match on.
					this.OverlayToolbar?.TrailingItems?.Add(new Syncfusion.Maui.Core.Internals.SfToolbarItem() { View = toolbarButton, Name = pair.Key });
					ToolbarItem item = new ToolbarItem(toolbarButton, pair.Key);
					this.Items?.AddExistingItem(item);
				}
			}
		}

		/// <summary>
		/// To handle the property changed for the migrated toolbar.
		/// </summary>
		/// <param name="sender">A source of event</param>
		/// <param name="e">Property Changed event arguments</param>
		private void ScrollableToolbar_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Only changes to Parent or IsVisible matter here. If either indicator is null,
			// nothing changes.
			if (e.PropertyName == "Parent" || e.PropertyName == "IsVisible")
			{
				// Right-to-left shows only the start indicator while the overlay is visible.
				// Left-to-right shows only the end indicator. Both are hidden when the overlay is
				// hidden or null.
				if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
				{
					if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null) 
                    {
						if (this.OverlayToolbar != null && this.OverlayToolbar.IsVisible)
						{
							ScrollableIndicatorEnd.IsVisible= false; 
							ScrollableIndicatorStart.IsVisible= true;
						}
						else
						{
							ScrollableIndicatorEnd.IsVisible= false;
							ScrollableIndicatorStart.IsVisible = false;
						}
							
					}
				}
				else
				{
					if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
					{
						if (this.OverlayToolbar != null && this.OverlayToolbar.IsVisible)
						{
							ScrollableIndicatorEnd.IsVisible = true;
							ScrollableIndicatorStart.IsVisible = false;
						}
						else
						{
							ScrollableIndicatorEnd.IsVisible= false;
							ScrollableIndicatorStart.IsVisible = false;

						}

					}

				}
			}
		}

		/// <summary>
		/// Invoked when the back icon is tapped
		/// </summary>
		/// <param name="sender">Event</param>
		/// <param name="e">Tapped event arg</param>
		private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
		{
			// Leaving the shape toolbar clears the annotation mode and hides the more-options
			// layout.
			this.pdfViewer.AnnotationMode = AnnotationMode.None;
			if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

			// Hides the overlay through the viewer's ShapeAnnotationsToolbarViewMobile reference,
			// and only if it is currently visible.
			if (this.pdfViewer?.ShapeAnnotationsToolbarViewMobile?.OverlayToolbar != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible)
			{
				this.pdfViewer.ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible = false;
			}
		}

		/// <summary>
		/// Scrollable Indicator 
		/// Create the end indicator and start indicator
		/// </summary>
		private void ScrollableIndicator()
		{
			//end indicator
			this.ScrollableIndicatorEnd = new Grid
			{
				WidthRequest = 40,
				HeightRequest = 64,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 0),
				ZIndex = 1,
				IsVisible = false,
				Background = new LinearGradientBrush()
				{
					StartPoint = new Microsoft.Maui.Graphics.Point(0.7, 0),
					EndPoint = new Microsoft.Maui.Graphics.Point(0, 0),
					GradientStops = new GradientStopCollection()
				{
					new GradientStop()
					{
						// Offset 0 lies at StartPoint (0.7, 0). The colour is therefore solid from
						// 70% of the width to the right edge and fades to transparent toward the
						// left edge.
						Color = this.pdfViewer.ScrollableIndicatorColor,
						Offset = 0.0f
					},
					new GradientStop()
					{
						Color = Colors.Transparent,
						Offset = 1.0f
					}
				}
				}
			};

			//start indicator
			this.ScrollableIndicatorStart = new Grid
			{
				WidthRequest = 40,
				HeightRequest = 64,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(53, 0, 0, 0),
				ZIndex = 1,
				IsVisible = false,
				Background = new LinearGradientBrush()
				{
					StartPoint = new Microsoft.Maui.Graphics.Point(0.3, 0),
					EndPoint = new Microsoft.Maui.Graphics.Point(1, 0),
					GradientStops = new GradientStopCollection()
				{
					new GradientStop()
					{
						// The gradient runs from 30% of the width to the right edge. The left 30%
						// is solid and the colour fades toward the right.
						Color = this.pdfViewer.ScrollableIndicatorColor,
						Offset = 0.0f
					},
					new GradientStop()
					{
						Color = Colors.Transparent,
						Offset = 1.0f
					}
				}
				}
			};
			// Both indicators span three rows of the grid they are added to, so they cover the
			// toolbar's full height there.
			Grid.SetRowSpan(this.ScrollableIndicatorEnd, 3);
			Grid.SetRowSpan(this.ScrollableIndicatorStart, 3);

			// This depends on the overlay's visibility at construction time. If the overlay is
			// hidden then, neither the scroll handler nor the indicators are attached here.
			if (this.pdfViewer.ToolbarGridView != null && this.OverlayToolbar != null && this.OverlayToolbar.IsVisible)
			{
				this.OverlayToolbar.ScrollChanged += ScrollView_ScrollChanged;
				this.pdfViewer.ToolbarGridView.Children?.Add(this.ScrollableIndicatorStart);
				this.pdfViewer.ToolbarGridView.Children?.Add(this.ScrollableIndicatorEnd);
			}
		}

		/// <summary>
		/// To get scroll changed event, when scaling the scroll view. 
		/// </summary>
		/// <param name="sender">A source of event</param>
		/// <param name="e">ScrollChangedEventArgs</param>
		private void ScrollView_ScrollChanged(object? sender, ScrollChangedEventArgs e)
		{
			// Works only when the sender is an SfInteractiveScrollView and both indicators still
			// exist, for example before DisposeItem has released them.
			if (sender is not SfInteractiveScrollView scrollView || this.ScrollableIndicatorEnd is null || this.ScrollableIndicatorStart is null )
			{
				return;
			}
			// Show or hide end indicator based on scroll position
			if (scrollView.Content != null && scrollView.Content.Width - scrollView.Width - 1 > e.ScrollX )
			{
				// The end indicator stays visible while more than one unit of content lies past
				// the right edge. With content width 600 and viewport 360, it shows while ScrollX
				// is below 239.
				this.ScrollableIndicatorEnd.IsVisible = true;
			}
			else
			{
				this.ScrollableIndicatorEnd.IsVisible = false;
			}

			// Show or hide start indicator based on scroll position
			if (e.ScrollX > 1)
			{
				// The start indicator appears once the view has scrolled more than one unit away
				// from its origin.
				this.ScrollableIndicatorStart.IsVisible = true;
			}
			else
			{
				this.ScrollableIndicatorStart.IsVisible = false;
			}
		}

		/// <summary>
		/// Invokes when  long pressed the toolbar item.
		/// Long press will inits the tooltip for the toolbar items.
		/// </summary>
		/// <param name="sender">A source of the event.</param>
		/// <param name="e">Long pressed argument.</param>
		private void OverlayToolbar_LongPressed(object? sender, ToolbarLongPressEventArgs e)
		{
			// Items without a view have no bounds to anchor a tooltip, so they are ignored.
			if (e.ToolbarItem?.View == null)
			{
				return;
			}

			// The item's Name, which is the dictionary key from AddItems, serves as the tooltip's
			// resource key.
			this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
		}

		/// <summary>
		/// To show the tooltip for toolbar item.
		/// </summary>
		/// <param name="item">Toolbar item.</param>
		/// <param name="itemName">Name of the toolbar item.</param>
		private void ShowTooltip(SfToolbarItem item, string? itemName)
		{
			View? viewItem = null;
			if (item.View != null)
			{
				viewItem = item.View;
			}

			// The rectangle tool is labelled "Square", which matches the AnnotationMode.Square
			// that its tap selects.
			if (itemName == "Rectangle")
			{
				itemName = "Square";
			}

			double itemStart = 0;
			double toolbarY = 0;
			double offset = 0;
			var fixedToolbarLayout = this.OverlayToolbar?.ToolbarLayout;
			if (fixedToolbarLayout != null)
			{
				// The overlay's full content width is used only by the right-to-left scroll
				// correction below.
				offset = fixedToolbarLayout.GetContentSize().Width;
			}

			if (this.pdfViewer.BottomToolbarGridViewMobile != null && viewItem != null)
			{
				// The tooltip's Y is the top of the bottom toolbar grid. For example, a viewer
				// height of 800 and a grid height of 64 give 736.
				toolbarY = (this.pdfViewer.Height - this.pdfViewer.BottomToolbarGridViewMobile.Height);
				// half holds 1.25 times the item width. An item at X 100 with width 48 gives
				// itemStart 100 + 60 = 160.
				var half = viewItem.Width + (viewItem.Width / 4.0);
				itemStart = viewItem.X + half;

			}

			// If there is no localized text, the raw item name is shown instead.
			string text = SfPdfViewerResources.GetLocalizedString(itemName);
			if (string.IsNullOrEmpty(text))
			{
				text = itemName;
			}

			// A tooltip appears only when ScrollableToolbar exists, because its orientation
			// decides where the tooltip points.
			if (this.ScrollableToolbar is not null)
			{
				bool isVertical = this.ScrollableToolbar.Orientation == ToolbarOrientation.Vertical;

				if (viewItem is View itemView)
				{
					// calculate the location of the tooltip
					var rect = new Microsoft.Maui.Graphics.Rect
					{
						X = itemStart,
						Y = toolbarY,
						Width = itemView.Width,
						Height = itemView.Height
					};

					// Right-to-left mirrors the rectangle across the viewer: x becomes width − (x
					// + itemWidth). With width 400, x 160 and itemWidth 48, that gives 192.
					if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
					{
						// The stored offset is saved here and restored after the calculation, so
						// the temporary value never replaces what OverlayToolbar_ScrollChanged
						// recorded.
						var scrollX = this.scrollX; 
						if (isScrollable)
						{
							// offset becomes content width − viewer width + 1.25 × item width. For
							// example, 600 − 400 + 60 = 260. It is used directly when the stored
							// scroll is 0; otherwise the stored scroll is subtracted from it.
							offset = offset - this.pdfViewer.Width + itemView.Width + (itemView.Width / 4.0);
							if (this.scrollX == 0)
							{
								this.scrollX = offset;
							}
							else
							{
								this.scrollX = offset - this.scrollX;
							}

							rect.X = this.pdfViewer.Width - (rect.X + rect.Width) + this.scrollX;
							this.scrollX = scrollX;
						}
						else
						{
							rect.X = this.pdfViewer.Width - (rect.X + rect.Width);
						}
					}
					else
					{
						if (isScrollable)
						{
							// Left-to-right subtracts the scroll offset to turn a content position
							// into a position on screen. For example, itemStart 160 with ScrollX
							// 50 gives 110.
							rect.X -= this.scrollX;
						}
					}

					// A vertical toolbar places the tooltip to the item's right. Otherwise the
					// tooltip appears above the item.
					TooltipPosition position = isVertical ? TooltipPosition.Right : TooltipPosition.Up;
					this.pdfViewer.ShowToolTip(text, rect, position);
				}
			}
		}

		/// <summary>
		/// Handles the annotation toolbar item touch event
		/// </summary>
		/// <param name="sender">Source of the event</param>
		/// <param name="e">Toolbar touch event</param>
		private void ShapeAnnotationsToolbar_Touch(object? sender, ToolbarTouchEventArgs e)
		{
			View? viewItem = e?.ToolbarItem?.View;
			// Pressed gives the item the pressed colour. Any other pointer action on an item with
			// a view resets it to transparent.
			if (viewItem != null && e?.PointerAction == PointerActions.Pressed)
			{
				viewItem.BackgroundColor = this.pdfViewer.MobileToolbarIconIsPressedColor;
			}
			else if (viewItem != null)
			{
				viewItem.BackgroundColor = Colors.Transparent;
			}
		}

		/// <summary>
		/// Handles the annotation toolbar item clicked event
		/// </summary>
		/// <param name="sender">Source of the event</param>
		/// <param name="e">Toolbar tapped event</param>
		private void ShapeAnnotationsToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
		{
			string? itemName = e.NewToolbarItem?.Name;
			// Taps on items without a name, such as the overlay's back area, end here.
			if (itemName == null)
			{
				return;
			}

			if (e?.NewToolbarItem?.View != null)
			{
				// The item's name is used as its accessibility label each time it is tapped.
				SfPdfViewerExtensions.SetAccessibility(e.NewToolbarItem.View, itemName, String.Empty, SemanticHeadingLevel.None);
			}

			// Each tool follows the same steps. It creates its secondary toolbar once and
			// registers it in Toolbars, sets the annotation mode, hides the more-options layout
			// and renders that toolbar.
			if (itemName.Equals("Line"))
			{
				if (this.pdfViewer.LineEditToolbarViewMobile == null)
				{
					this.pdfViewer.LineEditToolbarViewMobile = new LineSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.LineEditToolbarViewMobile);
				}

				this.pdfViewer.AnnotationMode = AnnotationMode.Line;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.LineEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Arrow"))
			{
				if (this.pdfViewer.ArrowEditToolbarViewMobile == null)
				{
					this.pdfViewer.ArrowEditToolbarViewMobile = new ArrowSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.ArrowEditToolbarViewMobile);
				}

				this.pdfViewer.AnnotationMode = AnnotationMode.Arrow;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.ArrowEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Rectangle"))
			{
				if (this.pdfViewer.RectangleEditToolbarViewMobile == null)
				{
					this.pdfViewer.RectangleEditToolbarViewMobile = new RectangleSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.RectangleEditToolbarViewMobile);
				}

				// The rectangle tool selects the Square annotation mode.
				this.pdfViewer.AnnotationMode = AnnotationMode.Square;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.RectangleEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Circle"))
			{
				if (this.pdfViewer.CircleEditToolbarViewMobile == null)
				{
					this.pdfViewer.CircleEditToolbarViewMobile = new CircleSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.CircleEditToolbarViewMobile);
				}

				this.pdfViewer.AnnotationMode = AnnotationMode.Circle;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.CircleEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Polygon"))
			{
				if (this.pdfViewer.PolygonEditToolbarViewMobile == null)
				{
					this.pdfViewer.PolygonEditToolbarViewMobile = new PolygonSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.PolygonEditToolbarViewMobile);
				}
				this.pdfViewer.AnnotationMode = AnnotationMode.Polygon;
				// Polygon and Cloud share the polygon toolbar and the Polygon mode, and only
				// BorderStyle tells them apart. Every tap resets it: Solid here, Cloudy for Cloud.
				this.pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Solid;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.PolygonEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Polyline"))
			{
				if (this.pdfViewer.PolylineEditToolbarViewMobile == null)
				{
					this.pdfViewer.PolylineEditToolbarViewMobile = new PolylineSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.PolylineEditToolbarViewMobile);
				}
				this.pdfViewer.AnnotationMode = AnnotationMode.Polyline;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.PolylineEditToolbarViewMobile, true);
			}
			else if (itemName.Equals("Cloud"))
			{
				// Cloud reuses PolygonEditToolbarViewMobile, so tapping Polygon or Cloud first
				// decides which one creates it.
				if (this.pdfViewer.PolygonEditToolbarViewMobile == null)
				{
					this.pdfViewer.PolygonEditToolbarViewMobile = new PolygonSecondaryAnnotationToolbarView(this.pdfViewer);
					this.pdfViewer.Toolbars?.Add(this.pdfViewer.PolygonEditToolbarViewMobile);
				}
				this.pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Cloudy;
				this.pdfViewer.AnnotationMode = AnnotationMode.Polygon;
				if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
				this.pdfViewer.RenderToolbarView(this.pdfViewer.PolygonEditToolbarViewMobile, true);

			}
		}

		/// <summary>
		/// Change the visibility of shape annotations toolbar.
		/// </summary>
		/// <param name="isVisible">Determines whether the shape annotations toolbar is visible or not.</param>
		internal override void ChangeVisibility(bool isVisible)
		{
			// After DisposeItem the overlay is null. The visibility step is then skipped, but a
			// false value still calls Remove on the grid with that null reference.
			if (this.OverlayToolbar != null)
			{
				// The overlay's visibility follows isVisible. Only a false value also
				// removes it from the toolbar grid.
				this.OverlayToolbar.IsVisible= isVisible;
			}
			if (this.pdfViewer?.ToolbarGridView != null)
			{
				if (!isVisible)
				{
					this.pdfViewer.ToolbarGridView.Children.Remove(this.OverlayToolbar);
				}
			}
		}
	}
}
