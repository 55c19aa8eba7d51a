/*
 * Builds and drives the mobile top toolbar of SfPdfViewer. The constructor fills the scrollable
 * toolbar with Undo and Redo as leading icons and zoom mode, page settings, search and
 * more-options as trailing icons, and wraps each icon in a ToolbarItem for accessibility. It then
 * hooks the tap, touch and long-press handlers and starts with the icons disabled. Taps are routed
 * by item name either to the undo and redo commands or to popup panels; each panel is built on
 * first use, stored on the viewer, toggled on later taps, and hides the other panels. Icon
 * property changes re-anchor those popups under their icons, long presses show localized tooltips,
 * and DisposeItem undoes the wiring and drops every reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Top toolbar of the mobile viewer layout. It keeps a back reference to its SfPdfViewer and
    /// reads and writes the viewer's popup properties, so the panels it creates are stored on the
    /// viewer rather than in this class.
    /// </summary>
    internal class TopToolbarView : Toolbar
    {
        /// <summary>
        /// private variable for pdfViewer.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// The view of Toolbar.
        /// </summary>
       private Microsoft.Maui.Controls.View? iconView;

        /// <summary>
        /// private variable for SelectView
        /// </summary>
        private SfToolbarItem? selectView;

        /// <summary>
        /// private variable for EraserView
        /// </summary>
        private SfToolbarItem? eraserView;

        /// <summary>
        /// Gets or sets the value of UndoView
        /// </summary>
        internal SfToolbarItem? UndoView { get; set; } = null;

        /// <summary>
        /// Gets or sets the value of RedoView
        /// </summary>
        internal SfToolbarItem? RedoView { get; set; } = null;

        /// <summary>
        /// Gets or sets the value of SelectView
        /// </summary>
        internal SfToolbarItem? SelectView { set => selectView = value; }

        /// <summary>
        /// Gets or sets the value of EraserView
        /// </summary>
        internal SfToolbarItem? EraserView { set => eraserView = value; }

        /// <summary>
        /// Gets or sets the value of zoomView
        /// </summary>
        internal ToolbarItem? ZoomView { get; set; } = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TopToolbarView"/> class.
        /// </summary>
        internal TopToolbarView(SfPdfViewer pdfViewer)
        {
            // Stored before the items are built, because the icon and tap handlers wired below
            // read the viewer's popup properties through this field.
            this.pdfViewer = pdfViewer;
            Name = "TopToolbar";
            // The leading and trailing collections must exist before AddItems runs. AddItems adds
            // to them through null-conditional calls, so with no collections the icons would not
            // be placed.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.TrailingItems = new ObservableCollection<SfToolbarItem>();
                ScrollableToolbar.LeadingItems = new ObservableCollection<SfToolbarItem>();
            }
            // Created before AddItems because each icon is also registered here through
            // AddExistingItem, a call that is skipped while Items is null.
            Items = new ToolbarItemCollection(this);

            // Dictionary that contains key and values for Leading Items.
            Dictionary<string, string> leadingView = new Dictionary<string, string>
            {
                { "Undo" , ToolbarMaterialFontName.Undo },
                { "Redo" , ToolbarMaterialFontName.Redo },
            };
            // true sends these entries to the leading side, where Undo and Redo are hidden and
            // remembered in UndoView and RedoView.
            AddItems(leadingView, true);

            // Dictionary that contains key and values for Trailing Items.
            Dictionary<string, string> trailingView = new Dictionary<string, string>
            {
                { "ZoomMode" , ToolbarMaterialFontName.ZoomMode },
                { "PageSettings" , ToolbarMaterialFontName.PageSettings },
                { "Search" , ToolbarMaterialFontName.Search },
                { "MoreItem" , ToolbarMaterialFontName.MoreOption },
            };
            // false sends these entries to the trailing side; the accessibility wrapper for the
            // ZoomMode entry is also kept in ZoomView.
            AddItems(trailingView, false);

            if (ScrollableToolbar != null)
            {
                // Uses the viewer's mobile toolbar background color as it is when this toolbar is
                // constructed.
                ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                // Handlers are attached only after the items exist, and DisposeItem detaches them
                // again before anything else.
                ScrollableToolbar!.Tapped += this.TopToolbar_Tapped;
                ScrollableToolbar!.Touch += this.TopToolbar_Touch;
                ScrollableToolbar!.LongPressed += this.TopToolbar_LongPressed;
            }

            // Top Toolbar Items are present in view but we disable icons accordingly.
            this.DisableTopToolbarIcons();
        }

        /// <summary>
        /// This method disposes the toolbar items.
        /// </summary>
        internal void DisposeItem()
        {
            // Event handlers are removed first, so no tap, touch or long press reaches the
            // handlers while the collections below are being torn down.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar!.Tapped -= this.TopToolbar_Tapped;
                this.ScrollableToolbar!.Touch -= this.TopToolbar_Touch;
                this.ScrollableToolbar!.LongPressed -= this.TopToolbar_LongPressed;
            }

            // Views are detached only when all three collections exist. Each item that has a view
            // gets its View set to null, so the toolbar items no longer hold the icon controls.
            if (this.ScrollableToolbar?.TrailingItems != null && this.ScrollableToolbar.LeadingItems != null && ScrollableToolbar.Items != null)
            {
                for (var i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var item = this.ScrollableToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }

                for (var i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var item = this.ScrollableToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (var i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    var item = this.ScrollableToolbar.Items[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
            }

            // After the views are detached, the lists are emptied and then the collection
            // properties themselves are set to null.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.TrailingItems?.Clear();
            this.ScrollableToolbar?.LeadingItems?.Clear();
            if (this.ScrollableToolbar?.Items != null)
                ScrollableToolbar!.Items = null!;
            if (this.ScrollableToolbar?.TrailingItems != null)
                ScrollableToolbar!.TrailingItems = null!;
            if (this.ScrollableToolbar?.LeadingItems != null)
                ScrollableToolbar!.LeadingItems = null!;
            // The scrollable toolbar is disposed, emptied of children, disconnected from its
            // platform handler and only then dropped, because each of these steps needs the
            // instance.
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            if (this.ScrollableToolbar != null)
                this.ScrollableToolbar.Handler = null;
            // From here on ScrollableToolbar is null. EnableTopToolbarIcons and
            // DisableTopToolbarIcons then change nothing, and AddItems places no icons.
            ScrollableToolbar = null;

            // The fixed toolbar goes through the same detach-and-clear sequence, without the
            // dispose and handler disconnect used for the scrollable toolbar.
            if (this.FixedToolbar?.TrailingItems != null && this.FixedToolbar.LeadingItems != null && FixedToolbar.Items != null)
            {
                for (var i = 0; i < this.FixedToolbar.TrailingItems.Count; i++)
                {
                    var item = this.FixedToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }

                for (var i = 0; i < this.FixedToolbar.LeadingItems.Count; i++)
                {
                    var item = this.FixedToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (var i = 0; i < this.FixedToolbar.Items.Count; i++)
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

            // The overlay toolbar goes through the same detach-and-clear sequence as the fixed
            // toolbar.
            if (this.OverlayToolbar?.TrailingItems != null && this.OverlayToolbar.LeadingItems != null && OverlayToolbar.Items != null)
            {
                for (var i = 0; i < this.OverlayToolbar.TrailingItems.Count; i++)
                {
                    var item = this.OverlayToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }

                for (var i = 0; i < this.OverlayToolbar.LeadingItems.Count; i++)
                {
                    var item = this.OverlayToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (var i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    var item = this.OverlayToolbar.Items[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.TrailingItems?.Clear();
            this.OverlayToolbar?.LeadingItems?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            // Drops the remaining view references, including those stored by AddItems and
            // TopToolbar_Touch.
            this.FixedToolbarView = null;
            this.iconView = null;
            this.UndoView = null;
            this.RedoView = null;
            this.selectView = null;
            this.eraserView = null;
            this.ZoomView = null;
            for (int i = 0; i < Items?.toolbarItems?.Count; i++)
            {
                var pdfViewerItem = Items?.toolbarItems[i];
                Items?.toolbarItems.Remove(pdfViewerItem);
            }
            // The accessibility list inside Items is emptied before the Items collection itself is
            // dropped.
            Items?.toolbarItems.Clear();
            Items = null;
            this.Name = null;
            // The viewer reference is cleared at the very end. The tap handler and
            // Icon_PropertyChanged check it for null and then do no work.
            this.pdfViewer = null;
        }

        /// <summary>
        /// This method initialize the Items.
        /// </summary>
        internal void AddItems(Dictionary<string, string> toolbarViewList, bool isPresentInLeading)
        {
            // Builds one icon per dictionary entry and puts it on the leading side when
            // isPresentInLeading is true, otherwise on the trailing side. The entry's value is the
            // glyph passed to ToolbarButtonIcon. Its key becomes the item Name, which the tap,
            // tooltip and popup-positioning code match against. While ScrollableToolbar is null
            // nothing is placed, but each icon is still created and subscribed.
            Microsoft.Maui.Controls.View toolbarIcon;
            foreach (var view in toolbarViewList)
            {
                // Set the different view according to the given key.
                if (view.Value.Equals("Separator"))
                {
                    // A value of "Separator" is checked before the key. It yields a hidden
                    // separator with a fixed color and fixed margins instead of a button.
                    toolbarIcon = new SeparatorView(true);
                    toolbarIcon.Background = Color.FromArgb("#CAC4D0");
                    toolbarIcon.Margin = new Microsoft.Maui.Thickness(4, 20.5, 4, 20.5);
                    toolbarIcon.IsVisible = false;
                }
                else if (view.Key.Equals("ZoomMode"))
                {
                    // The ZoomMode key gets a button built with a second glyph argument, and the
                    // button starts hidden.
                    toolbarIcon = new ToolbarButtonIcon(view.Value, "\uE701");
                    toolbarIcon.IsVisible = false;
                }
                else
                {
                    // Every other entry becomes a plain glyph button with margins of 4 on the left
                    // and right and 12 on the top and bottom.
                    toolbarIcon = new ToolbarButtonIcon(view.Value);
                    toolbarIcon.Margin = new Microsoft.Maui.Thickness(4, 12, 4, 12);
                }

                // Each icon reports property changes to Icon_PropertyChanged, which re-anchors the
                // open-able popups under their icons.
                toolbarIcon.PropertyChanged += Icon_PropertyChanged;
                if (ScrollableToolbar != null)
                {
                    if (isPresentInLeading)
                    {
                        // The new item is appended, so it is the last element of LeadingItems. The
                        // Undo and Redo lookups below fetch it at index Count - 1.
                        ScrollableToolbar?.LeadingItems?.Add(new SfToolbarItem { View = toolbarIcon, Name = view.Key });

                        // Added in view by default. So visibiltiy property is changed to false.
                        if (view.Key.Equals("Undo"))
                        {
                            toolbarIcon.IsVisible = false;
                            // For example, if Undo is the first leading item added, Count is 1 and
                            // the item at index 0 is stored.
                            this.UndoView = ScrollableToolbar?.LeadingItems?[ScrollableToolbar!.LeadingItems.Count - 1];
                        }

                        // Added in view by default. So visibiltiy property is changed to false.
                        if (view.Key.Equals("Redo"))
                        {
                            toolbarIcon.IsVisible = false;
                            this.RedoView = ScrollableToolbar?.LeadingItems?[ScrollableToolbar!.LeadingItems.Count - 1];
                        }
                    }
                    else
                    {
                        // Trailing icons are appended in the order the dictionary yields them.
                        // Select and Eraser keys, when given, start hidden.
                        ScrollableToolbar.TrailingItems?.Add(new SfToolbarItem { View = toolbarIcon, Name = view.Key });

                        // Added in view by default. So visibiltiy property is changed to false.
                        if (view.Key.Equals("Select"))
                        {
                            toolbarIcon.IsVisible = false;
                        }

                        // Added in view by default. So visibiltiy property is changed to false.
                        if (view.Key.Equals("Eraser"))
                        {
                            toolbarIcon.IsVisible = false;
                        }
                    }

                    // Create the toolbar item and add it to the collection for Accessibility.
                    ToolbarItem newItem = new ToolbarItem(toolbarIcon, view.Key);
                    // The accessibility wrapper for ZoomMode is kept in ZoomView, and every
                    // wrapper is then registered in Items.
                    if (view.Key.Equals("ZoomMode"))
                        ZoomView = newItem;
                    Items?.AddExistingItem(newItem);
                }
            }
        }

        /// <summary>
        /// Occurs when a bindable property has changed.
        /// </summary>
        /// <param name="sender">Called object.</param>
        /// <param name="e">Event arguments.</param>
        private void Icon_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Runs on every property change of any top toolbar icon and recomputes the left margin
            // of each popup from its icon's current position. A popup is updated only if it has
            // already been created. The more-option popup also needs the more-option toolbar's
            // leading items to exist.
            if (this.pdfViewer != null &&
                this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null &&
                this.pdfViewer?.MoreOptionToolbarViewMobile?.ScrollableToolbar?.LeadingItems != null)
            {
                var item = this.ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "MoreItem");
                var moreOption = item?.View;
                if (moreOption != null)
                {
                    // An icon whose X or Width is not yet positive, for example before layout,
                    // leaves the margin as it was.
                    if (moreOption.X > 0 && moreOption.Width > 0)
                    {
                        // The left margin is the icon's centre minus MoreOptionToolbarWidth, the
                        // same width this popup gets when it is created. For example, an icon at X
                        // 300 with Width 40 has its centre at 320, giving 320 minus
                        // MoreOptionToolbarWidth.
                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Margin = new Microsoft.Maui.Thickness(moreOption.X + moreOption.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }

            if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
            {
                var item = this.ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "PageSettings");
                var pageSettings = item?.View;
                if (pageSettings != null)
                {
                    if (pageSettings.X > 0 && pageSettings.Width > 0)
                    {
                        // Same formula with a further 100 subtracted: the icon at X 300 and Width
                        // 40 gives 220 minus MoreOptionToolbarWidth. The top margin is shared with
                        // the other popups.
                        this.pdfViewer.PageSettingsLayoutViewMobile.Margin = new Microsoft.Maui.Thickness(pageSettings.X + pageSettings.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth - 100, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }

            if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
            {
                var item = this.ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ZoomMode");
                var zoomMode = item?.View;
                if (zoomMode != null)
                {
                    if (zoomMode.X > 0 && zoomMode.Width > 0)
                    {
                        // Same formula with 125 subtracted, matching the margin TopToolbar_Tapped
                        // sets when it first creates the zoom popup.
                        this.pdfViewer.ZoomModeViewMobile.Margin = new Microsoft.Maui.Thickness(zoomMode.X + zoomMode.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth - 125, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// This method disable the Top Toolbar Icons.
        /// </summary>
        public void DisableTopToolbarIcons()
        {
            // Disables every leading and trailing icon view, and the constructor calls it, so the
            // icons start inactive until EnableTopToolbarIcons runs. Nothing changes unless both
            // lists exist, and items without a view are skipped.
            if (this.ScrollableToolbar?.TrailingItems != null && this.ScrollableToolbar.LeadingItems != null)
            {
                for (var i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var view = this.ScrollableToolbar.TrailingItems[i];
                    if (view != null && view.View != null)
                        view.View.IsEnabled = false;
                }

                for (var i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var view = this.ScrollableToolbar.LeadingItems[i];
                    if (view != null && view.View != null)
                        view.View.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// This method enable the Top Toolbar Icons.
        /// </summary>
        public void EnableTopToolbarIcons()
        {
            // Sets IsEnabled back to true on every leading and trailing icon view, with the same
            // null checks as the disable path. TopToolbar_Touch shows the pressed color only on
            // enabled icons.
            if (this.ScrollableToolbar?.TrailingItems != null && this.ScrollableToolbar.LeadingItems != null)
            {
                for (var i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var view = this.ScrollableToolbar.TrailingItems[i];
                    if (view != null && view.View != null)
                        view.View.IsEnabled = true;
                }

                for (var i = 0; i < this.ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var view = this.ScrollableToolbar.LeadingItems[i];
                    if (view != null && view.View != null)
                        view.View.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Occurs when scrollable top toolbar item is long pressed.
        /// </summary>
        /// <param name="sender">Called object</param>
        /// <param name="e">Called Event arguments.</param>
        private void TopToolbar_LongPressed(object? sender, ToolbarLongPressEventArgs e)
        {
            // Items without a view get no tooltip. Otherwise the item's Name is passed on, and
            // ShowTooltip turns it into a resource key.
            if (e.ToolbarItem?.View == null)
                return;
            this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name!);
        }

        /// <summary>
        /// Show a tooltip for the selected toolbar item.
        /// </summary>
        /// <param name="toolbarItem">Selected toolbar item.</param>
        /// <param name="toolbarItemName">The name of the toolbar item.</param>
        private void ShowTooltip(SfToolbarItem toolbarItem, string toolbarItemName)
        {
            // The view may be null. In that case the coordinates stay at zero and the final check
            // shows no tooltip.
            Microsoft.Maui.Controls.View? view = null;
            if (toolbarItem.View != null)
            {
                view = toolbarItem.View;
            }

            // These two item names are rewritten to their localization keys before the lookup; all
            // other names are used as they are.
            if (toolbarItemName == "PageSettings")
            {
                toolbarItemName = "PageLayoutMode";
            }
            else if (toolbarItemName == "MoreItem")
            {
                toolbarItemName = "MoreItems";
            }
            double x = 0d;
            double y = 0d;
            // The icon's X and Y are used only when the viewer's mobile top toolbar grid exists;
            // otherwise the reference rectangle starts at the origin.
            if (this.pdfViewer != null && this.pdfViewer.TopToolbarGridViewMobile != null && view != null)
            {
                y = view.Y;
                x = view.X;
            }

            // The localized text becomes the tooltip. An empty or null lookup falls back to the
            // key itself, so the tooltip then shows the raw name.
            string resourceKey = SfPdfViewerResources.GetLocalizedString(toolbarItemName);
            if (string.IsNullOrEmpty(resourceKey))
            {
                resourceKey = toolbarItemName;
            }


            // A horizontal toolbar places the tooltip below the icon; any other orientation places
            // it to the left.
            bool iSHorizontal = ScrollableToolbar?.Orientation == ToolbarOrientation.Horizontal;

            if (view != null && this.pdfViewer != null)
            {
                // Calculate the rectangle of the toolbar item
                var rerferenceRect = new Microsoft.Maui.Graphics.Rect
                {
                    X = x,
                    Y = y,
                    Width = view.Width,
                    Height = view.Height,
                };
                // In right-to-left layout the rectangle is mirrored across the viewer's width. For
                // example, with a viewer Width of 400, X of 300 and item width of 40, the new X is
                // 400 - 340 = 60.
                if (this.pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                {
                    rerferenceRect.X = this.pdfViewer.Width - (rerferenceRect.X + rerferenceRect.Width);
                }
                TooltipPosition tooltipPosition = iSHorizontal ? TooltipPosition.Bottom : TooltipPosition.Left;
                this.pdfViewer.ShowToolTip(resourceKey, rerferenceRect, tooltipPosition);
            }
        }

        /// <summary>
        /// Invoked when the <see cref="ScrollableToolbar" /> is touched.
        /// </summary>
        /// <param name="sender">Called object.</param>
        /// <param name="e">Event arguments.</param>
        private void TopToolbar_Touch(object? sender, ToolbarTouchEventArgs e)
        {
            // Clear the color of the previously pressed toolbar item
            if (this.iconView != null)
            {
                // The previously touched icon is reset first, so touching another icon or
                // releasing leaves no stale highlight.
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            // SETTING COLOR TO TOOLBAR ICON VIEW
            this.iconView = e?.ToolbarItem?.View;
             // The newly touched icon gets the viewer's pressed color only on a Pressed action and
             // only if it is enabled. Any other action, such as a release, resets it to
             // transparent.
             if (this.iconView != null)
            {
                if (e != null && e.PointerAction == PointerActions.Pressed && this.iconView.IsEnabled)
                {
                    this.iconView.BackgroundColor = this.pdfViewer?.MobileToolbarIconIsPressedColor;
                }
                else
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Invoked when the <see cref="ScrollableToolbar" /> is tapped.
        /// </summary>
        /// <param name="sender">Called object.</param>
        /// <param name="args">Event arguments.</param>
        private void TopToolbar_Tapped(object? sender, ToolbarTappedEventArgs args)
        {
            // Routes the tap by the item's Name, which AddItems set from the dictionary key, and
            // ignores unnamed items. Each popup branch builds its panel on the first tap, toggles
            // it on later taps and hides the other popups, so at most one stays open.
            string? name = args.NewToolbarItem?.Name;
            if (name == null || args.NewToolbarItem == null)
            {
                return;
            }
            if (args.NewToolbarItem.View != null)
            {
                // On every tap, the tapped view's accessibility text is set to the item name.
                SfPdfViewerExtensions.SetAccessibility(args.NewToolbarItem.View, name, "", Microsoft.Maui.SemanticHeadingLevel.None);
            }
            if (this.pdfViewer != null && name.Equals("MoreItem"))
            {
                // Annotation mode is reset to None before the more-option popup is shown; the
                // search, zoom and page settings branches do the same.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                // The more-option toolbar is created once, registered in the viewer's Toolbars
                // list and reused on later taps.
                if (this.pdfViewer.MoreOptionToolbarViewMobile == null)
                {
                    this.pdfViewer.MoreOptionToolbarViewMobile = new MoreOptionToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.MoreOptionToolbarViewMobile);
                }

                // The layout wrapper is built on the first tap only if the more-option toolbar has
                // leading items and its scrollable toolbar is visible. Once the wrapper exists,
                // later taps take the else branch and only flip its visibility.
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile == null && this.pdfViewer?.MoreOptionToolbarViewMobile?.ScrollableToolbar?.LeadingItems != null &&
                    this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.IsVisible)
                {
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile = new MoreOptionToolbarLayout();
                    if (args != null && args.NewToolbarItem != null && args.NewToolbarItem.View != null)
                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Margin = new Microsoft.Maui.Thickness(args.NewToolbarItem.View.X + args.NewToolbarItem.View.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    // The wrapper's width equals the constant subtracted in the margin above, and
                    // Icon_PropertyChanged recomputes that margin with the same formula.
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.WidthRequest = ToolbarConstants.MoreOptionToolbarWidth;

                    // The wrapper's height grows by the item views' heights plus 16. For example,
                    // three items with HeightRequest 40 add 120 and then 16, so 136 is added to
                    // the wrapper's starting HeightRequest.
                    if (this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.LeadingItems != null && this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.LeadingItems.Count > 0)
                    {
                        for (int i = 0; i < this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.LeadingItems!.Count; i++)
                        {
                            var view = this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.LeadingItems[i].View;
                            if (view != null)
                            {
                                this.pdfViewer.MoreOptionToolbarLayoutViewMobile!.HeightRequest += view.HeightRequest;
                            }
                        }

                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile!.HeightRequest += 16;
                    }

                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Start;
                    // The more-option scrollable toolbar becomes the wrapper's content, and the
                    // wrapper is hosted in the viewer's toolbar grid rather than in this toolbar.
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Content = this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar;
                    this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.MoreOptionToolbarLayoutViewMobile);
                }
                else if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                {
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = !this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible;
                }

                // If the more-option toolbar itself is hidden, both it and its scrollable toolbar
                // are made visible again.
                if (this.pdfViewer?.MoreOptionToolbarViewMobile != null && !this.pdfViewer.MoreOptionToolbarViewMobile.IsVisible)
                {
                    if (this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.IsVisible = true;
                    this.pdfViewer.MoreOptionToolbarViewMobile.IsVisible = true;
                }

                // Opening more options closes the search bar, the page settings popup and the zoom
                // popup.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                {
                    this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
            else if (name.Equals("Undo"))
            {
                // Undo and Redo run the viewer's commands with true as the parameter and leave all
                // popup state alone.
                this.pdfViewer?.UndoCommand?.Execute(true);
            }
            else if (name.Equals("Redo"))
            {
                this.pdfViewer?.RedoCommand?.Execute(true);
            }
            else if (this.pdfViewer != null && name.Equals("Search"))
            {
                // The search toolbar is created and registered in Toolbars once. IsAddedInView
                // then records whether its scrollable toolbar has already been placed in the top
                // toolbar grid.
                if (this.pdfViewer.SearchToolbarViewMobile == null)
                {
                    this.pdfViewer.SearchToolbarViewMobile = new SearchToolbar(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.SearchToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                // On the first tap, the search bar is inserted into the top toolbar grid, shown,
                // and its entry focused.
                if (!this.pdfViewer.SearchToolbarViewMobile.IsAddedInView)
                {
                    this.pdfViewer.SearchToolbarViewMobile.IsAddedInView = true;
                    this.pdfViewer.TopToolbarGridViewMobile?.Children.Add(this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar);
                    if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = true;
                    if (this.pdfViewer.SearchToolbarViewMobile as SearchToolbar is { } searchToolbar)
                        searchToolbar.FocusEntry();
                }
                else
                {
                    // Later taps flip the search bar's visibility and set the focus to match: the
                    // entry is focused when the bar becomes visible and unfocused when it is
                    // hidden.
                    if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null)
                        this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = !this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible;

                    if (this.pdfViewer.SearchToolbarViewMobile as SearchToolbar is { } tool)
                    {
                        if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible)
                            tool.FocusEntry();
                        else
                            tool.UnfocusEntry();
                    }
                }

                // Search closes the more-option, page settings and zoom popups.
                if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                {
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                {
                    this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
            else if (this.pdfViewer != null && name.Equals("ZoomMode"))
            {
                // The zoom toolbar is created once and kept on the viewer; unlike the search and
                // more-option toolbars, it is not added to Toolbars.
                if (this.pdfViewer.ZoomModeToolbarMobile == null)
                {
                    this.pdfViewer.ZoomModeToolbarMobile = new ZoomToolbar(this.pdfViewer);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                // The more-option and page settings popups are hidden before the zoom popup is
                // built or toggled.
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                if (this.pdfViewer.PageSettingsLayoutViewMobile != null)
                    this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;

                if (this.pdfViewer.ZoomModeViewMobile == null)
                {
                    // On the first tap the popup gets a fixed width of 184 and a left margin equal
                    // to the icon's centre minus MoreOptionToolbarWidth minus 125, the same
                    // formula Icon_PropertyChanged uses.
                    this.pdfViewer.ZoomModeViewMobile = new ZoomModeView();
                    if (args.NewToolbarItem.View != null)
                        this.pdfViewer.ZoomModeViewMobile.Margin = new Microsoft.Maui.Thickness(args.NewToolbarItem.View.X + args.NewToolbarItem.View.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth - 125, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    this.pdfViewer.ZoomModeViewMobile.WidthRequest = 184;

                    //This will add more option height to zoom mode.
                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeToolbarMobile != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems != null && this.pdfViewer.MoreOptionToolbarViewMobile?.ScrollableToolbar?.LeadingItems?.Count > 0)
                    {
                        // This block runs only when the more-option toolbar exists with at least
                        // one leading item, and the next block only when it is null. At most one
                        // of them adds the zoom items' heights plus 16, and neither runs when the
                        // more-option toolbar exists but has no leading items.
                        for (int i = 0; i < this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems.Count; i++)
                        {
                            var view = this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems[i].View;
                            if (view != null)
                            {
                                this.pdfViewer.ZoomModeViewMobile!.HeightRequest += view.HeightRequest;
                            }
                        }

                        this.pdfViewer.ZoomModeViewMobile!.HeightRequest += 16;
                    }

                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeToolbarMobile != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems != null && this.pdfViewer.MoreOptionToolbarViewMobile == null)
                    {
                        for (int i = 0; i < this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems.Count; i++)
                        {
                            var view = this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.LeadingItems[i].View;
                            if (view != null)
                            {
                                this.pdfViewer.ZoomModeViewMobile!.HeightRequest += view.HeightRequest;
                            }
                        }

                        this.pdfViewer.ZoomModeViewMobile!.HeightRequest += 16;
                    }

                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeToolbarMobile != null)
                    {
                        // Only when the zoom toolbar exists is it set as the popup's content and
                        // the popup added to the viewer's toolbar grid.
                        this.pdfViewer.ZoomModeViewMobile.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Start;
                        this.pdfViewer.ZoomModeViewMobile.Content = this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar;
                        this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.ZoomModeViewMobile);
                    }
                }
                else
                {
                    // Later taps only flip the zoom popup's visibility.
                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                    {
                        this.pdfViewer.ZoomModeViewMobile.IsVisible = !this.pdfViewer.ZoomModeViewMobile.IsVisible;
                    }
                }

                // The search bar is hidden whenever the zoom button is tapped.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }
            }
            else if (this.pdfViewer != null && name.Equals("PageSettings"))
            {
                // The page layout toolbar and the more-option toolbar are created on demand. The
                // more-option toolbar is also registered in Toolbars, and its leading item count
                // decides below whether heights are summed.
                if (this.pdfViewer.PageSettingsLayoutMobile == null)
                {
                    this.pdfViewer.PageSettingsLayoutMobile = new PageLayoutModeToolbar(this.pdfViewer);
                }

                if (this.pdfViewer.MoreOptionToolbarViewMobile == null)
                {
                    this.pdfViewer.MoreOptionToolbarViewMobile = new MoreOptionToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.MoreOptionToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                if (this.pdfViewer.PageSettingsLayoutViewMobile == null)
                {
                    // On the first tap the popup gets width 184 and a left margin equal to the
                    // icon's centre minus MoreOptionToolbarWidth minus 100, as in
                    // Icon_PropertyChanged. For an icon at X 300 with Width 40, that is 220 minus
                    // MoreOptionToolbarWidth.
                    this.pdfViewer.PageSettingsLayoutViewMobile = new PageSettingsLayoutView();
                    if (args.NewToolbarItem.View != null)
                        this.pdfViewer.PageSettingsLayoutViewMobile.Margin = new Microsoft.Maui.Thickness(args.NewToolbarItem.View.X + args.NewToolbarItem.View.Width / 2 - ToolbarConstants.MoreOptionToolbarWidth - 100, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    this.pdfViewer.PageSettingsLayoutViewMobile.WidthRequest = 184;

                    //This will add more option height to page layout mode.
                    if (this.pdfViewer.PageSettingsLayoutMobile != null && this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar != null && this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar.LeadingItems != null && this.pdfViewer.MoreOptionToolbarViewMobile?.ScrollableToolbar?.LeadingItems?.Count > 0)
                    {
                        // The page layout items' heights plus 16 are added only when the
                        // more-option toolbar has at least one leading item.
                        for (int i = 0; i < this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar.LeadingItems.Count; i++)
                        {
                            var view = this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar.LeadingItems[i].View;
                            if (view != null)
                            {
                                this.pdfViewer.PageSettingsLayoutViewMobile!.HeightRequest += view.HeightRequest;
                            }
                        }

                        this.pdfViewer.PageSettingsLayoutViewMobile!.HeightRequest += 16;
                    }

                    if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutMobile != null)
                    {
                        this.pdfViewer.PageSettingsLayoutViewMobile.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Start;
                        this.pdfViewer.PageSettingsLayoutViewMobile.Content = this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar;
                        this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.PageSettingsLayoutViewMobile);
                    }
                }
                else
                {
                    // Later taps only toggle the page settings popup.
                    if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                    {
                        this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = !this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible;
                    }
                }

                // Page settings closes the search bar and the zoom popup; the more-option popup
                // was already hidden above.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }

                if (this.pdfViewer?.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// This method changes the visibility of top toolbar.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Shows or hides the mobile top toolbar grid. When hidden, the first row of the
            // viewer's toolbar grid collapses to 0; when shown, it is restored to 64. Nothing
            // happens unless both grids exist, and the toolbar grid must have at least one row
            // definition for the index to succeed.
            if (this.pdfViewer?.ToolbarGridView != null &&
                this.pdfViewer.TopToolbarGridViewMobile != null)
            {
                this.pdfViewer.TopToolbarGridViewMobile.IsVisible = isVisible;
                if (!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new Microsoft.Maui.GridLength(0);
                }
                else
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new Microsoft.Maui.GridLength(64);
                }
            }
        }
    }
}
