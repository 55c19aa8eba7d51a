using Microsoft.Maui.Controls;
#if !NET9_0_OR_GREATER
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
#endif
using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.PdfViewer
{
    internal class StickyNoteIconsToolbarView : Toolbar
    {
        private SfPdfViewer? pdfViewer;

        internal Grid? ScrollableIndicatorEnd;

        internal Grid? ScrollableIndicatorStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="StickyNoteIconsToolbarView"/> class.
        /// </summary>
        /// <param name="e">The sfPdfViewer instance.</param>
        public StickyNoteIconsToolbarView(SfPdfViewer e)
        {
            //// Data Customization for sticky note icons view
            Name = "StickyNoteIconsToolbar";
            pdfViewer = e;
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.LeadingItems = new System.Collections.ObjectModel.ObservableCollection<Core.Internals.SfToolbarItem>();
            }
            Dictionary<string, string> iconDictionary = new Dictionary<string, string>();
            Items = new(this);

            iconDictionary.Add("Note", ToolbarMaterialFontName.Notes);
            iconDictionary.Add("Insert", ToolbarMaterialFontName.Insert);
            iconDictionary.Add("Comment", ToolbarMaterialFontName.Comment);
            iconDictionary.Add("Key", ToolbarMaterialFontName.Key);
            iconDictionary.Add("Help", ToolbarMaterialFontName.Help);
            iconDictionary.Add("Paragraph", ToolbarMaterialFontName.Paragraph);
            iconDictionary.Add("New Paragraph", ToolbarMaterialFontName.NewParagraph);

            AddItems(iconDictionary);

            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                ScrollableToolbar.Tapped += StickyNoteIconsToolbar_Tapped;
                ScrollableToolbar.Touch += StickyNoteIconsToolbar_Touch;
                ScrollableToolbar.PropertyChanged += ScrollableToolbar_PropertyChanged;
            }

            // Scrollable Indicator
            ScrollableIndicator();
        }

        internal void DisposeItem()
        {
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= StickyNoteIconsToolbar_Tapped;
                ScrollableToolbar.Touch -= StickyNoteIconsToolbar_Touch;
                ScrollableToolbar.PropertyChanged -= ScrollableToolbar_PropertyChanged;
            }

            if (ScrollableToolbar?.TrailingItems != null && ScrollableToolbar.LeadingItems != null && ScrollableToolbar.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var item = ScrollableToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var item = ScrollableToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    var item = ScrollableToolbar.Items[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
            }
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.TrailingItems?.Clear();
            ScrollableToolbar?.LeadingItems?.Clear();

            if (ScrollableToolbar?.Items != null)
            {
                ScrollableToolbar.Items = null;
            };
            if (ScrollableToolbar?.TrailingItems != null)
            {
                ScrollableToolbar.TrailingItems = null;
            };
            if (ScrollableToolbar?.LeadingItems != null)
            {
                ScrollableToolbar.LeadingItems = null;
            };

            ScrollableToolbar?.Dispose();

            ScrollableToolbar?.Children.Clear();
            ScrollableToolbar?.Clear();

            ScrollableToolbar?.Handler?.DisconnectHandler();
            if (ScrollableToolbar != null)
                ScrollableToolbar.Handler = null;
            ScrollableToolbar = null;

            if (FixedToolbar?.TrailingItems != null && FixedToolbar.LeadingItems != null && FixedToolbar.Items != null)
            {
                for (int i = 0; i < FixedToolbar.TrailingItems.Count; i++)
                {
                    var item = FixedToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < FixedToolbar.LeadingItems.Count; i++)
                {
                    var item = FixedToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    var item = FixedToolbar.Items[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
            }

            FixedToolbar?.Items?.Clear();
            FixedToolbar?.TrailingItems?.Clear();
            FixedToolbar?.LeadingItems?.Clear();

            FixedToolbar?.Clear();
            FixedToolbar = null;

            if (OverlayToolbar?.TrailingItems != null && OverlayToolbar.LeadingItems != null && OverlayToolbar.Items != null)
            {
                for (int i = 0; i < OverlayToolbar.TrailingItems.Count; i++)
                {
                    var item = OverlayToolbar.TrailingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < OverlayToolbar.LeadingItems.Count; i++)
                {
                    var item = OverlayToolbar.LeadingItems[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    var item = OverlayToolbar.Items[i];
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                        item = null;
                    }
                }
            }

            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.TrailingItems?.Clear();
            OverlayToolbar?.LeadingItems?.Clear();

            OverlayToolbar?.Clear();
            OverlayToolbar = null;

            FixedToolbarView = null;

            ScrollableIndicatorEnd?.Children.Clear();
            ScrollableIndicatorEnd?.Clear();
            ScrollableIndicatorEnd = null;

            ScrollableIndicatorStart?.Children.Clear();
            ScrollableIndicatorStart?.Clear();
            ScrollableIndicatorStart = null;
        }

        private void ScrollableToolbar_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Parent":
                case "IsVisible":
                    if (pdfViewer!.FlowDirection == FlowDirection.RightToLeft)
                    {
                        if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
                        {
                            if (ScrollableToolbar != null && ScrollableToolbar.IsVisible)
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = true;
                            }
                            else
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null && pdfViewer != null && pdfViewer.StickyNoteIconsViewMobile != null)
                        {
                            if (ScrollableToolbar != null && ScrollableToolbar.IsVisible && pdfViewer.StickyNoteIconsViewMobile.IsVisible)
                            {
                                ScrollableIndicatorEnd.IsVisible = true;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                            else
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    break;
            }
        }

       internal void AddItems(Dictionary<string, string> iconData)
        {
            foreach (var item in iconData)
            {
                var view = new ToolbarButtonIcon(item.Value);
                view.Margin = (Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet) ? new Thickness(40, 12, 40, 12) : new Thickness(12);
                ScrollableToolbar?.LeadingItems?.Add(new Core.Internals.SfToolbarItem { View = view, Name = item.Key });
                var maskedIcon = new ToolbarItem(view, item.Key);
                Items?.AddExistingItem(maskedIcon);
            }
        }

        private void StickyNoteIconsToolbar_Touch(object? sender, Core.Internals.ToolbarTouchEventArgs e)
        {
            var button = e?.ToolbarItem?.View as Border;
            if ( button != null && e?.PointerAction == Core.Internals.PointerActions.Pressed)
            {
                button.BackgroundColor = pdfViewer!.MobileToolbarIconIsPressedColor;
            }
            else if (button != null)
            {
                button.BackgroundColor = Colors.Transparent;
            }
        }

        private void StickyNoteIconsToolbar_Tapped(object? sender, Core.Internals.ToolbarTappedEventArgs e)
        {
            var name = e.NewToolbarItem?.Name;
            if (name != null && e?.NewToolbarItem?.View != null)
            {
                SfPdfViewerExtensions.SetAccessibility(e.NewToolbarItem.View, name, "", Microsoft.Maui.SemanticHeadingLevel.None);
            }
            switch (name)
            {
                case string when name == "Note":
                    {
                        StickyNoteIcon noteIcon = StickyNoteIcon.Note;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = noteIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = noteIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;
                case string when name == "Insert":
                    {
                        StickyNoteIcon insertIcon = StickyNoteIcon.Insert;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = insertIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = insertIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;
                case string when name == "Comment":
                    {
                        StickyNoteIcon commentIcon = StickyNoteIcon.Comment;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = commentIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = commentIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;
                case string when name == "Key":
                    {
                        StickyNoteIcon keyIcon = StickyNoteIcon.Key;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = keyIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = keyIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;

                case string when name == "Help":
                    {
                        StickyNoteIcon helpNoteIcon = StickyNoteIcon.Help;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = helpNoteIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = helpNoteIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;

                case string when name == "Paragraph":
                    {
                        StickyNoteIcon paragraphIcon = StickyNoteIcon.Paragraph;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = paragraphIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = paragraphIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;

                case string when name == "New Paragraph":
                    {
                        StickyNoteIcon newParagraphIcon = StickyNoteIcon.NewParagraph;
                        if (pdfViewer!.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                        {
                            stickyNote.Icon = newParagraphIcon;
                        }
                        else pdfViewer!.AnnotationSettings.StickyNote.Icon = newParagraphIcon;
                        if (pdfViewer.StickyNoteIconsViewMobile != null && pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                        {
                            pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                        }
                        if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                    break;
            }
        }

        private void ScrollableIndicator()
        {
            // Initialize the end scrollable indicator grid
            ScrollableIndicatorEnd = new Grid
            {
                WidthRequest = 80,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 64),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.7, 0.0),
                    EndPoint = new Point(0.0, 0.0),
                    GradientStops = new GradientStopCollection
            {
                new GradientStop { Color = pdfViewer!.ScrollableIndicatorColor, Offset = 0.0f },
                new GradientStop { Color = Colors.Transparent, Offset = 1.0f }
            }
                }
            };

            // Initialize the start scrollable indicator grid
            ScrollableIndicatorStart = new Grid
            {
                WidthRequest = 80,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 64),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.3, 0.0),
                    EndPoint = new Point(1, 0.0),
                    GradientStops = new GradientStopCollection
            {
                new GradientStop { Color = pdfViewer.ScrollableIndicatorColor, Offset = 0.0f },
                new GradientStop { Color = Colors.Transparent, Offset = 1.0f }
            }
                }
            };

            ScrollableIndicatorEnd.SetValue(Microsoft.Maui.Controls.Grid.RowSpanProperty, 3);
            ScrollableIndicatorStart.SetValue(Microsoft.Maui.Controls.Grid.RowSpanProperty, 3);

            if (pdfViewer?.ToolbarGridView != null && ScrollableToolbar != null)
            {
                ScrollableToolbar.ScrollChanged += ScrollView_ScrollChanged;
                pdfViewer?.ToolbarGridView?.Children?.Add(ScrollableIndicatorStart);
                pdfViewer?.ToolbarGridView?.Children?.Add(ScrollableIndicatorEnd);
            }
        }

        private void ScrollView_ScrollChanged(object? sender, Core.Internals.ScrollChangedEventArgs e)
        {
            var scrollView = sender as Core.Internals.SfInteractiveScrollView;
            if (scrollView is not null && ScrollableIndicatorEnd is not null && ScrollableIndicatorStart is not null)
            {
                if (scrollView.Content != null && scrollView.Content.Width - scrollView.Width - 1 > e.ScrollX)
                {
                    ScrollableIndicatorEnd.IsVisible = true;
                }
                else
                {
                    ScrollableIndicatorEnd.IsVisible = false;
                }

                if (e.ScrollX > 1)
                {
                    ScrollableIndicatorStart.IsVisible = true;
                }
                else
                {
                    ScrollableIndicatorStart.IsVisible = false;
                }
            }
        }

        internal override void ChangeVisibility(bool isToolbarVisible)
        {
            if (ScrollableToolbar != null) ScrollableToolbar.IsVisible = isToolbarVisible;
            if (pdfViewer?.ToolbarGridView != null && !isToolbarVisible)
            {
                pdfViewer?.ToolbarGridView?.Children?.Remove(ScrollableToolbar);
            }
        }
    }
}
