/*
 * Builds and drives the mobile secondary annotation toolbar for one annotation kind. The
 * constructor fills the scrollable toolbar's leading items (back, optional type icon, signature,
 * optional border style, text properties) and trailing items (edit, colors, thickness, notes,
 * opacity, delete) through AddItems, and hides many of them at first. Type tests on the runtime
 * subclass choose the type and border-style icons. The tap handler switches on the item Name to
 * show or toggle slider, color and sticky-note sub-toolbars stored on the SfPdfViewer, creating
 * them and adding them to its ToolbarGridView on first use. DisposeItem removes the three handlers
 * that the constructor attaches, then empties and releases the toolbars.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.SignaturePad;
using Rect = Microsoft.Maui.Graphics.Rect;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class provides information about the secondary annotation toolbar view.
    /// </summary>
    internal class SecondaryAnnotationToolbarView : Toolbar
    {
        /// <summary>
        /// PdfViewer instance that will hold the secondary annotation toolbar.
        /// </summary>
        private SfPdfViewer pdfViewer;
        
        /// <summary>
        /// Holds the information about the icon view.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecondaryAnnotationToolbarView"/> Class.
        /// </summary>
        /// <param name="e">The <see cref="SfPdfViewer"/> instance.</param>
        public SecondaryAnnotationToolbarView(SfPdfViewer e)
        {
            // Assigned first because AddItems, called below, reads the viewer's separator color
            // and SecondaryAnnotationToolbarViewModel through this field; every event handler also
            // reaches the shared sub-toolbars through it.
            this.pdfViewer = e;

            // Fresh leading and trailing collections must exist before AddItems runs, because
            // AddItems adds to them through null-conditional calls and would silently drop every
            // item if either collection were null.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.TrailingItems = new ObservableCollection<SfToolbarItem>();
                this.ScrollableToolbar.LeadingItems = new ObservableCollection<SfToolbarItem>();
            }

            // AddItems registers each created view here through AddExistingItem as well as in the
            // scrollable toolbar, so this collection must exist before the first AddItems call.
            this.Items = new ToolbarItemCollection(this);
            // Keys become the item names that the tap, long-press and tooltip code match as
            // strings, so renaming a key means changing those comparisons too. A value of
            // "Separator" produces a separator; any other value is an icon glyph plus an optional
            // color. Dictionary.Add throws on a duplicate key, so each name can appear only once
            // per list.
            Dictionary<string, (string, Color)> itemsToKeep = new Dictionary<string, (string, Color)>
            {
                { "SecondaryAnnotationBackIcon", (ToolbarMaterialFontName.BackIcon, null) },
                { "BackIconSeparator", ("Separator", null) }
            };

            // Both icons depend on the runtime subclass, and a null result leaves that item out
            // completely. For example, a RectangleSecondaryAnnotationToolbarView gets the
            // Rectangle glyph but no BorderStyle item, so its leading list is back, separator,
            // AnnotationType, Signature, TextColor, TextSize and TextPropertySeparator.
            string? annotationIcon = this.GetAnnotationIcon();
            string? strokeStyleIcon = this.GetBorderStyleIcon();
            if (annotationIcon != null)
            {
                itemsToKeep.Add("AnnotationType", (annotationIcon, null));
            }

            // Signature is added for every subclass, but AddItems creates it hidden, so it shows
            // only if its view is made visible later.
            itemsToKeep.Add("Signature", (ToolbarMaterialFontName.Signature, null));

            // Only the polygon subclass gets a non-null border-style icon, so only that toolbar
            // carries a BorderStyle item.
            if (strokeStyleIcon != null)
            {
                itemsToKeep.Add("BorderStyle", (strokeStyleIcon, null));
            }

            // These text-property items, and the separator after them, are also created hidden by
            // AddItems.
            itemsToKeep.Add("TextColor", (ToolbarMaterialFontName.TextColor, null));
            itemsToKeep.Add("TextSize", (ToolbarMaterialFontName.TextSize, null));
            itemsToKeep.Add("TextPropertySeparator", ("Separator", null));

            // Passing true puts these views in LeadingItems, where TextColor, TextSize,
            // TextPropertySeparator, AnnotationType, BorderStyle and Signature start hidden. That
            // leaves the back icon and its separator as the first visible leading items.
            this.AddItems(itemsToKeep, true);

            // StokeColor and FillColor carry a Color value, and they are the only entries that
            // AddItems builds with the viewer's SecondaryAnnotationToolbarViewModel. FillColor has
            // an empty glyph string rather than a font icon.
            Dictionary<string, (string, Color)> itemsToKeepEnd = new Dictionary<string, (string, Color)>
            {
                { "Edit", (ToolbarMaterialFontName.Edit, null) },
                { "TextFillColor", (ToolbarMaterialFontName.TextFillColor, null) },
                { "Thickness", (ToolbarMaterialFontName.Thickness, null) },
                { "StokeColor", (ToolbarMaterialFontName.StokeColor, new Color()) },
                { "Notes", (ToolbarMaterialFontName.Notes, null) },
                { "FillColor", (string.Empty, new Color()) },
                { "Opacity", (ToolbarMaterialFontName.Opacity, null) },
                { "DeleteSeparator", ("Separator", null) },
                { "Delete", (ToolbarMaterialFontName.Delete, null) }
            };

            // Passing false puts these views in TrailingItems. FillColor, Edit, Notes,
            // DeleteSeparator, Delete, TextFillColor and Opacity start hidden, so Thickness and
            // StokeColor are the trailing items visible at first.
            this.AddItems(itemsToKeepEnd, false);

            // The background is read once from MobileToolbarBackgroundColor, and nothing in this
            // class applies it again. The three handlers attached here are the ones DisposeItem
            // detaches.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Background = this.pdfViewer.MobileToolbarBackgroundColor;
                this.ScrollableToolbar.Tapped += this.SecondaryAnnotationToolbar_Tapped;
                this.ScrollableToolbar.Touch += this.SecondaryAnnotationToolbar_Touch;
                this.ScrollableToolbar.LongPressed += this.SecondaryAnnotationToolbar_LongPressed;
            }
        }

        /// <summary>
        /// Dispose the items when view model get disposed.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached before the toolbar is taken apart. That way no tap, touch or
            // long press runs against collections that are being cleared and set to null, and the
            // toolbar no longer holds references back to this instance.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.SecondaryAnnotationToolbar_Tapped;
                this.ScrollableToolbar.Touch -= this.SecondaryAnnotationToolbar_Touch;
                this.ScrollableToolbar.LongPressed -= this.SecondaryAnnotationToolbar_LongPressed;
            }

            // The view-clearing loops run only when all three collections are non-null. Each loop
            // detaches the View from every SfToolbarItem so the item no longer holds its icon or
            // separator. The cast expects every entry to be an SfToolbarItem.
            if (this.ScrollableToolbar?.TrailingItems != null && this.ScrollableToolbar.LeadingItems != null && this.ScrollableToolbar.Items != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.ScrollableToolbar.TrailingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.ScrollableToolbar.LeadingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.ScrollableToolbar.Items[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }
            }

            // The item collections are emptied and then set to null, so later code must tolerate
            // missing LeadingItems, TrailingItems and Items; the handlers here reach them only
            // through null checks.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.TrailingItems?.Clear();
            this.ScrollableToolbar?.LeadingItems?.Clear();
            if (this.ScrollableToolbar?.Items != null)
            {
                this.ScrollableToolbar.Items = null;
            }

            if (this.ScrollableToolbar?.TrailingItems != null)
            {
                this.ScrollableToolbar.TrailingItems = null;
            }

            if (this.ScrollableToolbar?.LeadingItems != null)
            {
                this.ScrollableToolbar.LeadingItems = null;
            }

            // After disposal, the children are cleared and the platform handler is disconnected
            // and detached, so the control no longer holds a native view.
            this.ScrollableToolbar?.Dispose();

            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();

            if (this.ScrollableToolbar != null)
                this.ScrollableToolbar.Handler = null;
            // Nothing in this class recreates the scrollable toolbar, so after DisposeItem the
            // instance no longer works as a toolbar. ChangeVisibility and the Tapped handler both
            // check ScrollableToolbar for null.
            this.ScrollableToolbar = null;

            // FixedToolbar gets the same view-clearing pass as ScrollableToolbar. Afterwards it is
            // cleared and its field is set to null, without a Dispose or handler disconnect in
            // this method.
            if (this.FixedToolbar?.TrailingItems != null && this.FixedToolbar.LeadingItems != null && this.FixedToolbar.Items != null)
            {
                for (int i = 0; i < this.FixedToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.FixedToolbar.TrailingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.FixedToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.FixedToolbar.LeadingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.FixedToolbar.Items[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }
            }

            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.TrailingItems?.Clear();
            this.FixedToolbar?.LeadingItems?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;

            // OverlayToolbar is taken apart the same way as FixedToolbar: item views are detached,
            // the collections are cleared, and the field is set to null.
            if (this.OverlayToolbar?.TrailingItems != null && this.OverlayToolbar.LeadingItems != null && this.OverlayToolbar.Items != null)
            {
                for (int i = 0; i < this.OverlayToolbar.TrailingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.OverlayToolbar.TrailingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.OverlayToolbar.LeadingItems.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.OverlayToolbar.LeadingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }

                for (int i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    SfToolbarItem? toolbarItem = (SfToolbarItem)this.OverlayToolbar.Items[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                        toolbarItem = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.TrailingItems?.Clear();
            this.OverlayToolbar?.LeadingItems?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            // These last references are dropped so the instance keeps neither the hosted fixed
            // view nor the icon it last highlighted.
            this.FixedToolbarView = null;
            this.iconView = null;
        }

        /// <summary> 
        /// Add the items to toolbar.
        /// </summary> 
        /// <param name="e">Represents the collection of items that want to add in scrollable toolbar.</param>
        /// <param name="i">Represents whether the items are added to the leading items or the trailing items.</param>
        internal void AddItems(Dictionary<string, (string, Color)> e, bool i)
        {
            // Each entry produces one View. The same View object is placed in the scrollable
            // toolbar's leading or trailing list and also wrapped in a ToolbarItem in Items, under
            // the entry's key in both places. Hiding or showing that view therefore affects both.
            foreach (KeyValuePair<string, (string, Color)> item2 in e)
            {
                View item;
                // A separator is detected from the value's glyph string, not from the key, so any
                // key whose value is "Separator" becomes a separator. Separators use 20.5 top and
                // bottom margins against 12 for buttons, which makes them shorter than the icons
                // in the same row.
                if (item2.Value.Item1.Equals("Separator"))
                {
                    item = new SeparatorView(true);
                    item.Background = this.pdfViewer.MobileSeparatorColor;
                    item.Margin = new Thickness(0, 20.5, 0, 20.5);
                }
                else
                {
                    // The two color keys get the view model. Every other button gets null there.
                    if (item2.Key.Equals("FillColor") || item2.Key.Equals("StokeColor"))
                    {
                        item = new ToolbarButtonIcon(item2.Value.Item1, item2.Value.Item2, this.pdfViewer.SecondaryAnnotationToolbarViewModel);
                    }
                    else
                    {
                        item = new ToolbarButtonIcon(item2.Value.Item1, item2.Value.Item2, null);
                    }

                    item.Margin = new Thickness(4, 12, 4, 12);
                }

                // True sends the view to LeadingItems; false sends it to TrailingItems.
                if (i)
                {
                    this.ScrollableToolbar?.LeadingItems?.Add(new SfToolbarItem { View = item, Name = item2.Key });
                    if (item2.Key.Equals("SecondaryAnnotationBackIcon"))
                    {
                        // In right-to-left flow the back icon is rotated 180 degrees so it points
                        // the other way. Flow direction is read only while items are being built,
                        // so a later change of direction does not rotate it here.
                        if(this.pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                        {
                            item.Rotation = 180;
                        }
                    }

                    // These leading items stay in the collection but start invisible, so their
                    // positions are kept while other code decides whether to show them.
                    if (item2.Key.Equals("TextColor") || item2.Key.Equals("TextSize") || item2.Key.Equals("TextPropertySeparator") || item2.Key.Equals("AnnotationType") || item2.Key.Equals("BorderStyle") || item2.Key.Equals("Signature"))
                    {
                        item.IsVisible = false;
                    }
                }
                else
                {
                    this.ScrollableToolbar?.TrailingItems?.Add(new SfToolbarItem { View = item, Name = item2.Key});
                    // These trailing items start invisible. For example, Delete and
                    // DeleteSeparator are added but not shown until they are made visible.
                    if (item2.Key.Equals("FillColor") || item2.Key.Equals("Edit") || item2.Key.Equals("Notes") || item2.Key.Equals("DeleteSeparator") || item2.Key.Equals("Delete") || item2.Key.Equals("TextFillColor") || item2.Key.Equals("Opacity"))
                    {
                        item.IsVisible = false;
                    }
                }

                // Items was assigned in the constructor before any AddItems call, so this
                // registration runs for every entry built there.
                ToolbarItem item3 = new ToolbarItem(item,item2.Key);
                this.Items?.AddExistingItem(item3);
            }
        }

        /// <summary>
        /// Gets the border style icon based on the type of secondary annotation toolbar view.
        /// </summary>
        private string? GetBorderStyleIcon()
        {
            // The type test works even though the base constructor calls this method, because an
            // object's runtime type is its most-derived type throughout construction. Every
            // subclass except the polygon view gets null, and the constructor then omits
            // BorderStyle.
            string? borderstyleIcon = null;
            if (this is PolygonSecondaryAnnotationToolbarView)
            {
                borderstyleIcon = ToolbarMaterialFontName.Cloud;
            }
            return borderstyleIcon;
        }

        /// <summary>
        /// Gets the annotation icon based on the type of secondary annotation toolbar view.
        /// </summary>
        private string? GetAnnotationIcon()
        {
            // The first matching type test wins. Any subclass not listed gets null, and the
            // constructor then leaves out the AnnotationType item.
            string? annotationIcon = null;
            if (this is RectangleSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Rectangle;
            }
            else if (this is CircleSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Circle;
            }
            else if (this is LineSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Line;
            }
            else if (this is ArrowSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Arrow;
            }
            else if (this is PolylineSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Polyline;
            }
            else if (this is PolygonSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Polygon;
            }
            else if (this is HighlightAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Highlight;
            }
            else if (this is StrikeOutAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.StrikeThrough;
            }
            else if (this is UnderlineAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Underline;
            }
            else if (this is SquigglyAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Squiggly;
            }
            else if (this is InkSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Ink;
            }
            else if (this is StickyNoteSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.StickyNoteIcons;
            }
            else if (this is EraserSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Eraser;
            }
            else if (this is StampSecondaryAnnotationToolbarView)
            {
                annotationIcon = ToolbarMaterialFontName.Stamp;
            }

            return annotationIcon;
        }

        /// <summary>
        /// Handles the item long pressed event in secondary annotation toolbar.
        /// </summary>
        /// <param name="sender">Represents the sender value.</param>
        /// <param name="e"> Represents the e value.</param>
        private void SecondaryAnnotationToolbar_LongPressed(object sender, ToolbarLongPressEventArgs e)

        {
            // Items without a view are ignored. AnnotationType never shows a tooltip on long
            // press; every other named item with a view goes to ShowTooltip.
            if (e.ToolbarItem?.View == null)
            {
                return;
            }
            else
            {
                if (!e.ToolbarItem.Name.Equals("AnnotationType"))
                {                 
                    this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
                }
            }
        }

        /// <summary>
        /// Show the tooltip message for the selected item.
        /// </summary>
        /// <param name="toolbarItem">Sender view item.</param>
        /// <param name="e">Represesnts the item name.</param>
        private void ShowTooltip(SfToolbarItem toolbarItem, string e)
        {
            // If the item has no view, item stays null and the method returns without showing
            // anything, because both the anchor and the tooltip call need it.
            View? item = null;
            if (toolbarItem.View != null)
            {
                item = toolbarItem.View;
            }

            // Some item names are mapped to different resource keys, for example "StokeColor"
            // becomes "Stroke" and "TextSize" becomes "FontSize". Any name not listed is used as
            // the key unchanged.
            if (e == "SecondaryAnnotationBackIcon")
            {
                e = "Back";
            }
            else if (e == "Notes")
            {
                e = "Note";
            }
            else if (e == "TextSize")
            {
                e = "FontSize";
            }
            else if (e == "FillColor")
            {
                e = "Fill";
            }
            else if (e == "StokeColor")
            {
                e = "Stroke";
            }

            double x = 0;
            double y = 0;
            // The anchor's Y is the top edge of the bottom mobile toolbar grid, computed as viewer
            // height minus that grid's height. For example, 800 − 64 gives Y = 736. X is the
            // item's own X. If the bottom grid is missing, the anchor stays at (0, 0).
            if (this.pdfViewer.BottomToolbarGridViewMobile != null && item != null)
            {
                y = this.pdfViewer.Height - this.pdfViewer.BottomToolbarGridViewMobile.Height;
                x = item.X;
            }

            // When no localized text exists for the key, the key itself is shown. For example,
            // "Thickness" with no resource displays "Thickness".
            string message = SfPdfViewerResources.GetLocalizedString(e);
            if (string.IsNullOrEmpty(message))
            {
                message = e;
            }

            // A horizontal scrollable toolbar places the tooltip above the item; any other
            // orientation, or a null toolbar, places it to the left.
            bool isHorizontal = this.ScrollableToolbar?.Orientation == ToolbarOrientation.Horizontal;
            if (item != null)
            {
                var targetRect = new Rect { X = x, Y = y, Width = item.Width, Height = item.Height };
                if(this.pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                {
                    // In right-to-left flow the anchor is mirrored across the viewer: X' = width −
                    // (X + itemWidth). For example, viewer width 400, X 50 and item width 40 give
                    // X' = 310.
                    targetRect.X = this.pdfViewer.Width - (targetRect.X + targetRect.Width);
                }

                TooltipPosition orientation = isHorizontal ? TooltipPosition.Top : TooltipPosition.Left;
                this.pdfViewer.ShowToolTip(message, targetRect, orientation);
            }
        }

        /// <summary>
        /// Handles the item touch event in secondary annotation toolbar.
        /// </summary>
        /// <param name="sender">Represents the sender value.</param>
        /// <param name="e">Represents the e value.</param>
        private void SecondaryAnnotationToolbar_Touch(object sender, ToolbarTouchEventArgs e)
        {
            // The previously touched icon is reset first, so at most one icon keeps the pressed
            // color as touches move between items.
            if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            // iconView is replaced on every touch event, not just on press. If the event args or
            // item are null, it becomes null and no highlight is applied.
            this.iconView = e?.ToolbarItem?.View;
            // Only a Pressed action on an enabled view gets the pressed color. Every other pointer
            // action, or a disabled view, leaves the icon transparent.
            if (this.iconView != null && e != null && e.PointerAction == PointerActions.Pressed && this.iconView.IsEnabled)
            {
                this.iconView.BackgroundColor = this.pdfViewer.MobileToolbarIconIsPressedColor;
            }
            else if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Handles the item tapped event in secondary annotation toolbar.
        /// </summary>
        /// <param name="sender">Represents the sender value.</param>
        /// <param name="e">Represents the e value.</param>
        private void SecondaryAnnotationToolbar_Tapped(object sender, ToolbarTappedEventArgs e)
        {
            // A tap without a new item name does nothing. Otherwise the tapped view's
            // accessibility is set to its name before the name is dispatched.
            string? name = e.NewToolbarItem?.Name;
            if (name == null)
            {
                return;
            }
            else
            {
                if (e?.NewToolbarItem?.View != null)
                {
                    e.NewToolbarItem.View.SetAccessibility(name);
                }

                // Back leaves annotation mode and deselects the current annotation. It then hides
                // the more-options, slider and color sub-toolbars and clears their mode flags, so
                // nothing is left open when the parent toolbar is rendered again.
                if (name.Equals("SecondaryAnnotationBackIcon") && this.pdfViewer != null)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                    this.pdfViewer.DeselectAnnotation(this.pdfViewer.SelectedAnnotation);

                    if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    }

                    if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    }

                    // This toolbar is hidden, and undo/redo views are hidden on every
                    // TopToolbarView, only if the scrollable toolbar was still visible. A second
                    // Back tap while it is hidden skips this block.
                    if (this.ScrollableToolbar != null && this.ScrollableToolbar.IsVisible)
                    {
                        this.ScrollableToolbar.IsVisible = false;
                        // If Toolbars is null, the lifted comparison with a null count is false
                        // and the loop does not run.
                        for (int i = 0; i < this.pdfViewer.Toolbars?.Count; i++)
                        {
                            TopToolbarView? topToolbar = this.pdfViewer.Toolbars[i] as TopToolbarView;

                            if (topToolbar != null)
                            {
                                if (topToolbar?.UndoView?.View != null)
                                {
                                    topToolbar.UndoView.View.IsVisible = false;
                                }

                                if (topToolbar?.RedoView?.View != null)
                                {
                                    topToolbar.RedoView.View.IsVisible = false;
                                }
                            }
                        }
                    }

                    // This toolbar's Name decides which parent toolbar comes back: the six shape
                    // names re-render the shape toolbar. Its scroll indicators are then set by
                    // flow direction: in right-to-left the start indicator is shown and the end
                    // one hidden, and in left-to-right the reverse.
                    if (this.Name != null
                        && (this.Name.Equals("RectangleAnnotationEditToolbar")
                        || this.Name.Equals("CircleAnnotationEditToolbar")
                        || this.Name.Equals("LineAnnotationEditToolbar")
                        || this.Name.Equals("ArrowAnnotationEditToolbar")
                        || this.Name.Equals("PolygonAnnotationEditToolbar")
                        || this.Name.Equals("PolylineAnnotationEditToolbar")))
                    {
                        this.pdfViewer?.RenderToolbarView(this.pdfViewer.ShapeAnnotationsToolbarViewMobile, true);
                        if (this.pdfViewer != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart != null)
                        {
                            if (this.pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                            {
                                this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = false;
                                this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = true;
                            }
                            else
                            {
                                this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = true;
                                this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }

                    // The four text-markup names re-render the text-markup toolbar. A Name
                    // matching neither list re-renders nothing here.
                    if (this.Name != null
                        && (this.Name.Equals("HighlightAnnotationEditToolbar")
                        || this.Name.Equals("StrikeOutAnnotationEditToolbar")
                        || this.Name.Equals("UnderlineAnnotationEditToolbar")
                        || this.Name.Equals("SquigglyAnnotationEditToolbar")))
                    {
                        this.pdfViewer?.RenderToolbarView(this.pdfViewer.TextMarkupToolbarViewMobile, true);
                    }

                    if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                else if (this.pdfViewer != null && (name.Equals("Thickness") || name.Equals("TextSize")))
                {
                    // Thickness and TextSize share one slider toolbar, which is created lazily and
                    // stored on the viewer so other toolbars reuse the same instance.
                    if (this.pdfViewer.SliderToolbarViewMobile == null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile = new SliderToolbarView(this.pdfViewer);
                    }
                    
                    // The color bar is hidden first, so only one sub-toolbar covers the bottom
                    // area at a time.
                    if (this.pdfViewer?.ColorToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    }

                    // The other slider modes are cleared, then exactly one of thickness or text
                    // size is switched on according to the tapped name.
                    if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsStrokeOpacityToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFreeTextFontColorPalatteVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFreetextFillColorChanging = false;
                        if (name.Equals("Thickness"))
                        {
                            this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = false;
                            this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = true;
                        }
                        else if (name.Equals("TextSize"))
                        {
                            // TextSize also clears the color toolbar's font-color mode, so the two
                            // text editors are not both active.
                            if (this.pdfViewer.ColorToolbarViewMobile != null)
                            {
                                this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging= false;
                            }

                            this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                            this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = true;
                        }

                        // On the first use, the slider bar is added to ToolbarGridView
                        // bottom-aligned, 64 high and spanning three rows, then shown with its
                        // values loaded. Later taps toggle its visibility and reload values only
                        // when it becomes visible. For example, Thickness tapped twice shows the
                        // bar and then hides it.
                        if (!this.pdfViewer.SliderToolbarViewMobile.IsAddedInView)
                        {
                            this.pdfViewer.SliderToolbarViewMobile.IsAddedInView = true;
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.HeightRequest = 64;
                            Grid.SetRowSpan(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView, 3);
                            this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView);
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = true;
                            this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                        }
                        else
                        {
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible;
                            if (this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                                this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                        }

                        // The color toolbar's stroke and fill modes are cleared so its flags do
                        // not stay on while the slider is in use.
                        if (this.pdfViewer.ColorToolbarViewMobile != null)
                        {
                            this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                            this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                        }

                        // The 64-unit bottom margin is applied on every pass, not only when the
                        // bar is first added.
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64);
                    }

                    // Any open sticky-note icon bar is closed whenever a slider mode is chosen.
                    if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                else if (this.pdfViewer != null && (name.Equals("StokeColor") || name.Equals("FillColor") || name.Equals("TextFillColor") || name.Equals("TextColor")))
                {
                    // The four color buttons share one color toolbar on the viewer, which is
                    // created lazily on first use.
                    if (this.pdfViewer.ColorToolbarViewMobile == null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile = new ColorToolbarView(this.pdfViewer);
                    }

                    if (this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView != null)
                    {
                        // On the first use, the color bar is added to the grid 64 high,
                        // bottom-aligned, with a 64 bottom margin, and shown. From then on,
                        // visibility is decided by the double-toggle logic below.
                        if (!this.pdfViewer.ColorToolbarViewMobile.IsAddedInView)
                        {
                            this.pdfViewer.ColorToolbarViewMobile.IsAddedInView = true;
                            this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                            this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.HeightRequest = 64;
                            Grid.SetRowSpan(this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView, 3);
                            this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64);
                            this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView);
                            this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = true;
                        }
                        else
                        {
                            // If the slider bar is showing, it is hidden, and the color bar is
                            // hidden if visible. The toggle at the end then shows the color bar.
                            // In both cases the color bar ends up visible with the slider gone.
                            if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null && this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                            {
                                this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                                if (this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible)
                                {
                                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                                }
                            }
                            else
                            {
                                // When the tapped button is a different color mode from the one
                                // currently active, this extra toggle cancels the final toggle, so
                                // the bar stays as it was and only the mode switches. For example,
                                // with the stroke palette open, tapping FillColor keeps the bar
                                // visible; tapping StokeColor again hides it.
                                if ((name.Equals("StokeColor") && (this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging))
                                    || (name.Equals("FillColor") && (this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging))
                                    || (name.Equals("TextColor") && (this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging))
                                    || (name.Equals("TextFillColor") && (this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible || this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging)))
                                {
                                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible;
                                }
                            }

                            this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible;
                        }
                    }


                    // The tapped mode flag is flipped and the other three are cleared, so after
                    // any color tap at most one of stroke, fill, text color and text fill is
                    // active. These flags change even when the color toolbar has no
                    // FixedToolbarView.
                    if (name.Equals("StokeColor"))
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = !this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                    }

                    if (name.Equals("FillColor"))
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = !this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                    }

                    if (name.Equals("TextColor"))
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = !this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                        // TextColor also clears the slider's text-size flag, since font color and
                        // font size are not edited together.
                        if(this.pdfViewer.SliderToolbarViewMobile != null)
                        {
                            this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = false;
                        }
                    }

                    if (name.Equals("TextFillColor"))
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = !this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                    }

                    // Any open sticky-note icon bar is closed whenever a color mode is chosen.
                    if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                else if (this.pdfViewer != null && name.Equals("Notes"))
                {
                    // The sticky-note icon toolbar is created lazily and, unlike the slider and
                    // color bars, also added to the viewer's Toolbars list.
                    if (this.pdfViewer.StickyNoteIconsViewMobile == null)
                    {
                        this.pdfViewer.StickyNoteIconsViewMobile = new StickyNoteIconsToolbarView(this.pdfViewer);
                        this.pdfViewer.Toolbars?.Add(this.pdfViewer.StickyNoteIconsViewMobile);
                    }

                    // The view's own IsVisible must already be true. On first use its scrollable
                    // toolbar is added to the grid 64 high with a 64 bottom margin and shown;
                    // later taps toggle it.
                    if (this.pdfViewer.StickyNoteIconsViewMobile.IsVisible && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                    {
                        if (!this.pdfViewer.StickyNoteIconsViewMobile.IsAddedInView)
                        {
                            this.pdfViewer.StickyNoteIconsViewMobile.IsAddedInView = true;
                            this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.VerticalOptions = LayoutOptions.End;
                            this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.HeightRequest = 64;
                            Grid.SetRowSpan(this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar, 3);
                            this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.Margin = new Thickness(0, 0, 0, 64);
                            this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar);
                            this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = true;
                        }
                        else if (this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = !this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible;
                        }
                    }

                    // Opening notes closes the color and slider bars and clears their stroke,
                    // fill, thickness and fill-opacity flags.
                    if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    }

                    if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                    }
                }
                else if (name.Equals("Delete") && this.pdfViewer?.SelectedAnnotation != null)
                {

                    // Delete acts only when an annotation is selected. The color, slider and
                    // sticky-note bars are closed before the selected annotation is removed.
                    if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    }

                    if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                    }

                    if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                    this.pdfViewer?.RemoveAnnotation(this.pdfViewer.SelectedAnnotation);
                }
                else if (name.Equals("Edit") && this.pdfViewer?.SelectedAnnotation != null)
                {
                    // Edit also needs a selected annotation. It calls the viewer's sticky-note
                    // edit layout and then closes the three sub-toolbars.
                    this.pdfViewer.StickyNoteEditLayout();
                    if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                    if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    }

                    if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                    }
                }

                // Opacity is a separate check after the name chain; no chain branch matches
                // "Opacity", so only this block handles it. It turns fill opacity on without
                // clearing the thickness or text-size flags, and it uses the same lazily created
                // slider as Thickness.
                if (this.pdfViewer != null && name.Equals("Opacity"))
                {
                    if (this.pdfViewer.SliderToolbarViewMobile == null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile = new SliderToolbarView(this.pdfViewer);
                    }

                    if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = true;
                        // The first use adds the slider bar to the grid and loads its values.
                        // Later taps toggle visibility and reload values only when the bar becomes
                        // visible.
                        if (!this.pdfViewer.SliderToolbarViewMobile.IsAddedInView)
                        {
                            this.pdfViewer.SliderToolbarViewMobile.IsAddedInView = true;
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.HeightRequest = 64;
                            Grid.SetRowSpan(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView, 3);
                            this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView);
                            this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                        }
                        else
                        {
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible;
                            if (this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                                this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                        }

                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies whether entire toolbar is visible or not.
        /// </summary>
        /// <param name="e">Represents the boolean value.</param>
        internal override void ChangeVisibility(bool e)
        {
            // Hiding also removes the scrollable toolbar from the viewer's ToolbarGridView.
            // Showing only sets IsVisible and does not add the toolbar back to the grid in this
            // method.
            if (this.ScrollableToolbar != null) this.ScrollableToolbar.IsVisible = e;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (!e)
                {
                    this.pdfViewer.ToolbarGridView.Children.Remove(this.ScrollableToolbar);
                }
            }
        }
    }
}
