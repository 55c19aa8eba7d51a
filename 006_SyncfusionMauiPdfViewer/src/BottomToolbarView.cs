/*
 * Builds the mobile bottom toolbar of the PDF viewer, with one icon button per annotation tool.
 * Each icon view is held twice: in the scrollable toolbar's trailing items and in this toolbar's
 * own Items collection. Taps are routed by item name to the viewer, which creates each secondary
 * toolbar or dialog on first use, sets AnnotationMode and hides the other mobile panels. Touches
 * highlight the pressed icon, and long presses show a localized tooltip placed from the icon
 * position and the horizontal scroll offset that ScrollChanged keeps current. Icons start disabled
 * and are switched by the Enable/Disable methods; ChangeVisibility moves the toolbar in and out of
 * the viewer's toolbar grid, and DisposeItem releases toolbars, items and the viewer reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the bottom toolbar view of the PDF viewer.
    /// </summary>
    internal class BottomToolbarView : Toolbar
    {
        /// <summary>
        /// Viewer that owns this toolbar. Taps, tooltips, custom stamps and visibility changes are
        /// all forwarded to it, and DisposeItem sets it to null.
        /// </summary>
        private SfPdfViewer? pdfViewer;
        /// <summary>
        /// Icon view from the latest touch event, kept so that its pressed highlight can be cleared
        /// when the next touch arrives.
        /// </summary>
        private View? iconView;
        /// <summary>
        /// Set on every ScrollChanged event. ShowTooltip shifts the tooltip X by the scroll offset
        /// only while this is true.
        /// </summary>
        private bool isScrollable;
        /// <summary>
        /// Last horizontal scroll offset reported by the scrollable toolbar. ShowTooltip reads it
        /// and borrows it briefly in the right-to-left case.
        /// </summary>
        private double scrollX;

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomToolbarView"/> class.
        /// </summary>
        /// <param name="e">The PDF viewer instance.</param>
        internal BottomToolbarView(SfPdfViewer? e)
        {
            this.Name = "BottomToolbar";
            this.pdfViewer = e;
            // The leading and trailing collections are created before AddItems runs. AddItems
            // appends through null-conditional calls, so with a null TrailingItems it would
            // silently add no buttons.
            if (this.ScrollableToolbar is not null)
            {
                this.ScrollableToolbar.LeadingItems = new System.Collections.ObjectModel.ObservableCollection<SfToolbarItem>();
                this.ScrollableToolbar.TrailingItems = new System.Collections.ObjectModel.ObservableCollection<SfToolbarItem>();
            }

            // Items must exist before AddItems, because each icon is also registered here.
            Items = new ToolbarItemCollection(this);
            // The keys become item names that BottomToolbar_Tapped and ShowTooltip compare
            // against, so changing a key here stops that tool's tap branch from matching. The
            // values are icon font glyphs for the button views.
            Dictionary<string, string> iconFontDictionary = new()
            {
                { "TextMarkup", ToolbarMaterialFontName.TextMarkup },
                { "FreeText", ToolbarMaterialFontName.FreeText },
                { "Ink", ToolbarMaterialFontName.Ink },
                { "Eraser", ToolbarMaterialFontName.Eraser },
                { "Shape", ToolbarMaterialFontName.Shape },
                { "Stamp", ToolbarMaterialFontName.Stamp },
                { "Signature", ToolbarMaterialFontName.Signature },
                { "StickyNote", ToolbarMaterialFontName.Notes }
            };

            this.AddItems(iconFontDictionary);
            if (this.ScrollableToolbar is not null)
            {
                // This line dereferences the viewer, so the constructor needs a non-null viewer
                // whenever ScrollableToolbar exists, even though the parameter is nullable.
                this.ScrollableToolbar.Background = pdfViewer!.MobileToolbarBackgroundColor;
                // Tapped and Touch are detached again in DisposeItem.
                this.ScrollableToolbar.Tapped += this.BottomToolbar_Tapped;
                this.ScrollableToolbar.Touch += this.BottomToolbar_Touch;
                this.ScrollableToolbar.LongPressed += this.BottomToolbar_LongPressed;
                this.ScrollableToolbar.ScrollChanged += this.ScrollableToolbar_ScrollChanged;
            }

            // Every icon starts disabled; EnableBottomToolbarIcons turns them on again.
            this.DisableBottomToolbarIcons();
        }

        private void ScrollableToolbar_ScrollChanged(object? sender, ScrollChangedEventArgs e)
        {

            // Only records the offset for ShowTooltip; no layout work happens here.
            this.scrollX = e.ScrollX;
            this.isScrollable = e.ScrollX >= 0;
        }

        /// <summary>
        /// Tears down the scrollable, fixed and overlay toolbars in turn, then Items, then Name and
        /// the viewer reference. Within each toolbar, item views are detached first, then the
        /// collections are cleared. After it returns, the toolbars, Items, Name and viewer
        /// reference are all null.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are removed first, so no tap or touch reaches this object while its
            // collections are being emptied.
            if (this.ScrollableToolbar is not null)
            {
                this.ScrollableToolbar.Tapped -= this.BottomToolbar_Tapped;
                this.ScrollableToolbar.Touch -= this.BottomToolbar_Touch;
            }

            if (this.ScrollableToolbar?.TrailingItems is not null && this.ScrollableToolbar.LeadingItems is not null && this.ScrollableToolbar.Items is not null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.ScrollableToolbar.TrailingItems[i];
                    // Setting the item's View to null releases the icon view from the item before
                    // the collections are cleared.
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.ScrollableToolbar.LeadingItems[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.ScrollableToolbar.Items[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }
            }

            // The collections are emptied and then replaced with null, so later null-conditional
            // callers see no items at all.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.TrailingItems?.Clear();
            this.ScrollableToolbar?.LeadingItems?.Clear();
            if (this.ScrollableToolbar?.Items is not null)
            {
                this.ScrollableToolbar.Items = null!;
            }
            if (this.ScrollableToolbar?.TrailingItems is not null)
            {
                this.ScrollableToolbar.TrailingItems = null!;
            }
            if (this.ScrollableToolbar?.LeadingItems is not null)
            {
                this.ScrollableToolbar.LeadingItems = null!;
            }

            // The scrollable toolbar is disposed and its children cleared. Its platform handler is
            // then disconnected before Handler is nulled, which releases the native view.
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            if (this.ScrollableToolbar is not null) this.ScrollableToolbar.Handler = null!;
            this.ScrollableToolbar = null;
            // The fixed toolbar gets the same view detaching and clearing as the scrollable one,
            // but it is not disposed or disconnected from a handler.
            if (this.FixedToolbar?.TrailingItems is not null && this.FixedToolbar.LeadingItems is not null && this.FixedToolbar.Items is not null)
            {
                for (int i = 0; i < this.FixedToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.FixedToolbar.TrailingItems[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.FixedToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.FixedToolbar.LeadingItems[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.FixedToolbar.Items[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }
            }

            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.TrailingItems?.Clear();
            this.FixedToolbar?.LeadingItems?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;
            // The overlay toolbar is released in the same way as the fixed toolbar.
            if (this.OverlayToolbar?.TrailingItems is not null && this.OverlayToolbar.LeadingItems is not null && this.OverlayToolbar.Items is not null)
            {
                for (int i = 0; i < this.OverlayToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.OverlayToolbar.TrailingItems[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.OverlayToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.OverlayToolbar.LeadingItems[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }

                for (int i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toToolBarItem = this.OverlayToolbar.Items[i];
                    if (toToolBarItem is not null && toToolBarItem.View is not null)
                    {
                        toToolBarItem.View = null;
                        toToolBarItem = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.TrailingItems?.Clear();
            this.OverlayToolbar?.LeadingItems?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            this.FixedToolbarView = null;
            this.iconView = null;
            for (int i = 0; i < this.Items?.toolbarItems.Count; i++)
            {
                var item = this.Items.toolbarItems[i];
                this.Items?.toolbarItems.Remove(item);
            }

            // Empties the internal item list before the collection itself is dropped.
            this.Items?.toolbarItems.Clear();
            this.Items = null!;
            this.Name = null!;
            this.pdfViewer = null;
        }

        /// <summary>
        /// Adds the specified items to the toolbar.
        /// </summary>
        /// <param name="e">The dictionary of item names and icon font strings.</param>
        internal void AddItems(Dictionary<string, string> e)
        {
            // Each entry yields one icon view shared by two wrappers: an SfToolbarItem in the
            // scrollable toolbar's trailing items and a ToolbarItem in Items. Changing the view
            // through either wrapper therefore affects both.
            foreach (var item in e)
            {
                // On a tablet the margin is 40 left and right and 12 top and bottom; otherwise it
                // is 12 on every side. A tablet icon therefore gets 80 points of horizontal
                // spacing against 24 on a phone.
                var toolbarButtonIcon = new ToolbarButtonIcon(item.Value) { Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(40, 12, 40, 12) : new Thickness(12) };
                // The item Name is the dictionary key, which the tap and long-press handlers
                // compare against.
                this.ScrollableToolbar?.TrailingItems?.Add(new SfToolbarItem() { View = toolbarButtonIcon, Name = item.Key });
                var toolBarItem = new ToolbarItem(toolbarButtonIcon, item.Key);
                this.Items?.AddExistingItem(toolBarItem);
            }
        }

        /// <summary>
        /// Disables the bottom toolbar icons.
        /// </summary>
        public void DisableBottomToolbarIcons()
        {
            // Works only through the trailing items. Because each view is shared with Items, the
            // change shows in both. Items without a view are skipped, and once DisposeItem has
            // nulled the toolbar nothing happens.
            if (this.ScrollableToolbar?.TrailingItems is not null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? item = this.ScrollableToolbar.TrailingItems[i];
                    if (item is not null && item.View is not null)
                    {
                        item.View.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Enables the bottom toolbar icons.
        /// </summary>
        public void EnableBottomToolbarIcons()
        {
            // Mirror of DisableBottomToolbarIcons: it walks the same trailing items and sets the
            // shared views enabled.
            if (this.ScrollableToolbar?.TrailingItems is not null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? item = this.ScrollableToolbar.TrailingItems[i];
                    if (item is not null && item.View is not null)
                    {
                        item.View.IsEnabled = true;
                    }
                }
            }
        }

        private void BottomToolbar_LongPressed(object? sender, ToolbarLongPressEventArgs e)
        {
            // An item without a view has no position to anchor a tooltip, so nothing is shown.
            if (e.ToolbarItem?.View is null)
            {
                return;
            }

            this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
        }

        /// <summary>
        /// Maps the item name to a resource key and builds a rectangle from the icon's position and
        /// size. It then mirrors or shifts that rectangle for right-to-left layout and scrolling,
        /// and asks the viewer to show the tooltip.
        /// </summary>
        private void ShowTooltip(SfToolbarItem e, string i)
        {
            View? icon = null;
            if (e.View is not null)
            {
                icon = e.View;
            }

            // Four tools use resource keys that differ from their item names; for example,
            // "Eraser" looks up "InkEraser". Other names, such as "Ink" or "Signature", are used
            // unchanged.
            if (i == "Shape")
            {
                i = "Shapes";
            }
            else if (i == "Stamp")
            {
                i = "Stamps";
            }
            else if (i == "Eraser")
            {
                i = "InkEraser";
            }
            else if (i == "TextMarkup")
            {
                i = "TextMarkups";
            }

            double x = 0;
            double y = 0;
            double scroll = 0d;
            if (this.ScrollableToolbar is not null && this.ScrollableToolbar.ToolbarLayout is not null)
            {
                // Total content width of the toolbar layout. Only the right-to-left branch uses
                // it.
                scroll = this.ScrollableToolbar.ToolbarLayout.GetContentSize().Width;
            }

            // y is the top edge of the bottom toolbar grid; for example, a viewer height of 800
            // and a grid height of 64 give y = 736. If the grid is missing while the icon exists,
            // x and y stay 0 and the rectangle sits at the origin.
            if (pdfViewer is not null && pdfViewer.BottomToolbarGridViewMobile is not null && icon is not null)
            {
                y = pdfViewer.Height - pdfViewer.BottomToolbarGridViewMobile.Height;
                x = icon.X;
            }

            // Falls back to the key itself when no localized text is found.
            string? value = SfPdfViewerResources.GetLocalizedString(i);
            if (string.IsNullOrEmpty(value))
            {
                value = i;
            }

            bool isVertical = ScrollableToolbar?.Orientation == ToolbarOrientation.Vertical;
            if (icon != null)
            {
                Rect rect1 = new()
                {
                    X = x,
                    Y = y,
                    Width = icon.Width,
                    Height = icon.Height
                };

                // Right-to-left mirrors X within the viewer width. For example, width 400, icon X
                // 50 and width 40 give 400 - 90 = 310.
                if (pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    // The scrollX field is reused below as a temporary, so its value is saved here
                    // and restored after the calculation. Without the restore, the next tooltip
                    // would start from the adjusted value.
                    var currentScrollX = this.scrollX;
                    if (isScrollable)
                    {
                        // Turns content width into the scrollable extent; for example, content 700
                        // in a 400-wide viewer gives 300. With scrollX 0 the whole 300 is added.
                        // With scrollX 100, 300 - 100 = 200 is added, so the mirrored 310 becomes
                        // 510.
                        scroll = scroll - pdfViewer.Width; // Width of scrollable toolbar items
                        if (scrollX == 0)
                        {
                            scrollX = scroll;
                        }
                        else
                        {
                            scrollX = scroll - scrollX;
                        }

                        rect1.X = pdfViewer.Width - (rect1.X + rect1.Width) + scrollX;
                        scrollX = currentScrollX;
                    }
                    else
                    {
                        rect1.X = pdfViewer.Width - (rect1.X + rect1.Width);
                    }
                }
                else
                {
                    if (isScrollable)
                    {
                        // Left-to-right moves X back by the scroll offset. For example, icon X 500
                        // with scrollX 200 gives 300 on screen.
                        rect1.X = rect1.X - scrollX;
                    }
                }

                // A vertical toolbar places the tooltip to the left of the icon; otherwise it goes
                // above.
                var tooltipPosition = isVertical ? TooltipPosition.Left : TooltipPosition.Top;
                pdfViewer?.ShowToolTip(value, rect1, tooltipPosition);
            }
        }

        private void BottomToolbar_Touch(object? sender, Syncfusion.Maui.Core.Internals.ToolbarTouchEventArgs e)
        {
            // The previous icon's highlight is cleared before the new one is adopted, so at most
            // one icon is highlighted at a time.
            if (this.iconView is not null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            this.iconView = (e is null) ? null : e.ToolbarItem?.View;
            // The pressed colour applies only while PointerAction is Pressed. Any other action
            // leaves the touched icon transparent.
            if (this.iconView is not null && e is not null && e.PointerAction == Syncfusion.Maui.Core.Internals.PointerActions.Pressed)
            {
                this.iconView.BackgroundColor = this.pdfViewer?.MobileToolbarIconIsPressedColor;
            }
            else if (this.iconView is not null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }
        }

        private void BottomToolbar_Tapped(object? sender, Syncfusion.Maui.Core.Internals.ToolbarTappedEventArgs e)
        {
            // Returns early when the tapped item has no name or the viewer is gone, for example
            // after DisposeItem.
            var item = e.NewToolbarItem?.Name;
            if (item is null || pdfViewer is null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View is not null)
            {
                // Uses the item name as the view's accessibility text.
                e.NewToolbarItem.View.SetAccessibility(item, "");
            }

            // Most annotation branches follow one pattern. The secondary toolbar is created once
            // and added to the viewer's Toolbars. Then AnnotationMode is set, the more-options
            // panel is hidden, the secondary toolbar is rendered, and the page settings, zoom mode
            // and search panels are hidden. This branch closes the signature dialog first and sets
            // mode None rather than a drawing mode.
            if (item.Equals("TextMarkup"))
            {
                pdfViewer.CloseSignatureDialog();
                if (pdfViewer.TextMarkupToolbarViewMobile == null)
                {
                    pdfViewer.TextMarkupToolbarViewMobile = new TextMarkupToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.TextMarkupToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.TextMarkupToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (item.Equals("FreeText"))
            {
                // Free text switches straight to FreeText mode, without closing the signature
                // dialog.
                if (pdfViewer.FreeTextEditToolbarViewMobile == null)
                {
                    pdfViewer.FreeTextEditToolbarViewMobile = new FreeTextSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.FreeTextEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.FreeText;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.FreeTextEditToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (item.Equals("Ink"))
            {
                // Ink switches straight to Ink mode, without closing the signature dialog.
                if (pdfViewer.InkEditToolbarViewMobile == null)
                {
                    pdfViewer.InkEditToolbarViewMobile = new InkSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.InkEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.Ink;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.InkEditToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (item.Equals("Eraser"))
            {
                // The eraser branch sets InkEraser mode and, unlike the other annotation branches,
                // leaves the zoom mode panel's visibility as it is.
                if (pdfViewer.EraserEditToolbarViewMobile == null)
                {
                    pdfViewer.EraserEditToolbarViewMobile = new EraserSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.EraserEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.InkEraser;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.EraserEditToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (item.Equals("Shape"))
            {
                // Shape closes the signature dialog and sets mode None, like TextMarkup.
                pdfViewer.CloseSignatureDialog();
                if (pdfViewer.ShapeAnnotationsToolbarViewMobile == null)
                {
                    pdfViewer.ShapeAnnotationsToolbarViewMobile = new ShapeAnnotationsToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.ShapeAnnotationsToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.ShapeAnnotationsToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (item.Equals("Stamp"))
            {
                // Stamp renders no secondary toolbar. It builds the stamp dialog and a custom
                // stamp dialog matching the device idiom, and then toggles the stamp dialog.
                pdfViewer.CloseSignatureDialog();
                if (pdfViewer.StampEditToolbarViewMobile == null)
                {
                    pdfViewer.StampEditToolbarViewMobile = new StampSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.StampEditToolbarViewMobile);
                }

                if (pdfViewer.StampViewDialogMobile == null)
                {
                    pdfViewer.StampViewDialogMobile = new StampViewDialog(pdfViewer);
                    // IsAddedInView is set true at creation and the dialog starts hidden. The else
                    // branch below then flips it, so the first tap shows the dialog in Stamp mode
                    // and the next tap hides it and resets the mode to None.
                    pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                    // The dialog spans three rows of the toolbar grid, so it covers the whole grid
                    // height when shown.
                    Grid.SetRowSpan(pdfViewer.StampViewDialogMobile, 3);
                    pdfViewer.ToolbarGridView?.Children.Add(pdfViewer.StampViewDialogMobile);
                    pdfViewer.StampViewDialogMobile.IsVisible = false;
                }

                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    // Create the custom stamp dialog for tablet
                    if (pdfViewer.CustomStampViewDialog == null)
                    {
                        pdfViewer.CustomStampViewDialog = new CustomStampDialog(pdfViewer);
                        // CustomStampCreated is hooked only when the dialog is created, so
                        // repeated stamp taps do not attach the handler more than once.
                        pdfViewer.CustomStampViewDialog.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }
                else
                {
                    // Create the custom stamp dialog for mobile
                    if (pdfViewer.CustomStampViewDialogMobile == null)
                    {
                        pdfViewer.CustomStampViewDialogMobile = new CustomStampDialogMobile(pdfViewer);
                        pdfViewer.CustomStampViewDialogMobile.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }

                // Handle stamp view and annotation mode based on IsAddedInView flag
                if (!pdfViewer.StampViewDialogMobile.IsAddedInView)
                {
                    // This branch runs only when IsAddedInView has been reset to false. It sets
                    // Stamp mode without changing the dialog's visibility.
                    pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                    pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                }
                else
                {
                    pdfViewer.StampViewDialogMobile.IsVisible = !pdfViewer.StampViewDialogMobile.IsVisible;
                    pdfViewer.AnnotationMode = pdfViewer.StampViewDialogMobile.IsVisible ? AnnotationMode.Stamp : AnnotationMode.None;
                }
            }
            else if (item.Equals("StickyNote"))
            {
                if (pdfViewer.StickyNoteEditToolbarViewMobile == null)
                {
                    pdfViewer.StickyNoteEditToolbarViewMobile = new StickyNoteSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.StickyNoteEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.StickyNote;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.StickyNoteEditToolbarViewMobile, true);
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }

            // Signature sets mode None, hides the stamp dialog, lets the viewer toggle the
            // signature view, and hides the other mobile panels.
            if (item.Equals("Signature"))
            {
                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.StampViewDialogMobile is not null) pdfViewer.StampViewDialogMobile.IsVisible = false;
                pdfViewer.ToggleSignatureViewVisibility();
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile is not null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (pdfViewer.PageSettingsLayoutViewMobile is not null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile is not null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (pdfViewer.SearchToolbarViewMobile != null && pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                    pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
        }

        // Event handler for custom stamp dialog's CustomStampCreated event
        private async void OnCustomStampCreated(object? sender, CustomStampEventArgs e)
        {
            // Captures the stamp view as a PNG, builds a StandardStamps entry from it, and adds
            // that entry to both custom stamp lists. It then hides the sender and switches to
            // Stamp mode. If the event has no StampView or the capture returns null, nothing is
            // added. A missing label falls back to an empty Label.
            Label l = e?.CustomStampLabel ?? new Label();
            Stream ms = new MemoryStream();
            StampImage stampImage = new StampImage();
            RoundRectangle roundRectangle = new RoundRectangle
            {
                CornerRadius = 0
            };

            if (e?.StampView != null)
            {
                // Corner radius 0 is set before capture, so the captured image has square corners.
                e.StampView.StrokeShape = roundRectangle;
            }

            if (e?.StampView != null)
            {
                var screenshot = await e.StampView.CaptureAsync();
                if (screenshot != null)
                {
                    // PNG at quality 100. The stream is rewound so that readers of ImageStream
                    // start at the first byte.
                    await screenshot.CopyToAsync(ms, ScreenshotFormat.Png, 100);
                    ms.Position = 0;
                    stampImage.ImageStream = ms;
                    // A second stream is opened here for StampImageStream. The image source opens
                    // its own stream each time it loads.
                    var streamFromScreenshot = await screenshot.OpenReadAsync(ScreenshotFormat.Png, 100);
                    stampImage.Source = ImageSource.FromStream(ct => screenshot.OpenReadAsync(ScreenshotFormat.Png, 100));
                    // The preview is 50 high and fits the image without cropping, with a 5-point
                    // margin.
                    stampImage.HeightRequest = 50;
                    stampImage.Aspect = Aspect.AspectFit;
                    stampImage.Margin = new Thickness(5);
                    if (pdfViewer is not null)
                    {
                        // BorderHeight is fixed at 36, while BorderWidth copies the stamp view's
                        // laid-out width.
                        pdfViewer.CreatedCustomStamp = new StandardStamps
                        {
                            BorderBackground = e?.StampView?.BackgroundColor,
                            LabelText = l.Text,
                            LabelTextColor = l.TextColor,
                            BorderHeight = 36,
                            BorderColor = l.TextColor,
                            BorderWidth = e?.StampView?.Width,
                            StampImageStream = streamFromScreenshot
                        };

                        // The new stamp goes into both the mobile stamp dialog's list and the
                        // custom stamp list view, and each list that exists has its CustomStamp
                        // flag set.
                        pdfViewer.StampViewDialogMobile?.StampsData?.CustomStampItems.Add(pdfViewer.CreatedCustomStamp);
                        if (pdfViewer.StampViewDialogMobile != null) pdfViewer.StampViewDialogMobile.CustomStamp = true;
                        pdfViewer.CustomStampListView?.StampsData?.CustomStampItems.Add(pdfViewer.CreatedCustomStamp);
                        if (pdfViewer.CustomStampListView != null) pdfViewer.CustomStampListView.CustomStamp = true;
                        // Only when the sender is a View is the viewer's disappearing callback
                        // raised and the sender hidden.
                        var view = sender as View;
                        if (view is not null)
                        {
                            pdfViewer.OnCustomStampModalViewDisappearing(EventArgs.Empty);
                            view.IsVisible = false;
                        }

                        // Stamp mode is set whether or not the sender was hidden.
                        pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                    }
                }
            }
        }

        internal override void ChangeVisibility(bool e)
        {
            // The toolbar's own visibility changes first. The grid row is updated only when the
            // viewer has a toolbar grid.
            if (ScrollableToolbar != null) ScrollableToolbar.IsVisible = e;
            if (pdfViewer?.ToolbarGridView is not null)
            {
                if (!e)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(ScrollableToolbar);
                    // Row 2 of the toolbar grid holds the bottom toolbar. Hiding the toolbar
                    // collapses the row to zero height. Showing it restores 64 and re-adds the
                    // removed toolbar child.
                    pdfViewer.ToolbarGridView.RowDefinitions[2].Height = new GridLength(0.0);
                }
                else
                {
                    // The Contains check stops repeated show calls from adding the toolbar to the
                    // grid twice.
                    if (ScrollableToolbar != null && !pdfViewer.ToolbarGridView.Children.Contains(ScrollableToolbar))
                        pdfViewer.ToolbarGridView.Children.Add(ScrollableToolbar);
                    pdfViewer.ToolbarGridView.RowDefinitions[2].Height = new GridLength(64.0);
                }
            }
        }
    }
}
