using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using System.Collections.ObjectModel;
#if __ANDROID__
using Syncfusion.Maui.PdfViewer.Platforms.Android;
#elif IOS
using Syncfusion.Maui.PdfViewer.Platforms.iOS;
#elif MACCATALYST
using Syncfusion.Maui.PdfViewer.Platforms.Mac;
#elif WINDOWS
using Syncfusion.Maui.PdfViewer.Platforms.Windows;
#endif

namespace Syncfusion.Maui.PdfViewer
{
    internal class TextMarkupToolbarView : Toolbar
    {
        #region Fields
        private SfPdfViewer pdfViewer;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextMarkupToolbarView"/> class.
        /// </summary>
        /// <param name="e">The sf PDF Viewer</param>
        public TextMarkupToolbarView(SfPdfViewer e)
        {
            pdfViewer= e;

            Name = "TextMarkupToolbar";
            OverlayToolbar = new SfOverlayToolbar();
            OverlayToolbar.TrailingItems = new ObservableCollection<SfToolbarItem>();
            OverlayToolbar.LeadingItems = new ObservableCollection<SfToolbarItem>();
            Items = new ToolbarItemCollection(this);

            var Buttons = new Dictionary<string, (string, Color)>()
            {
                { "TextMarkupToolbarBackIcon", (ToolbarMaterialFontName.BackIcon, null!) },
                { "Highlight", (ToolbarMaterialFontName.Highlight, null!) },
                { "Underline", (ToolbarMaterialFontName.Underline, null!) },
                { "StrikeOut", (ToolbarMaterialFontName.StrikeThrough, null!) },
                { "Squiggly", (ToolbarMaterialFontName.Squiggly, null!) }
            };
            AddItems(Buttons);
            if (OverlayToolbar != null)
            {
                OverlayToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
            }
        }

        #endregion

        #region Internal methods
        internal void DisposeItem()
        {
            if (ScrollableToolbar?.TrailingItems != null && ScrollableToolbar?.LeadingItems != null && ScrollableToolbar.Items != null)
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
            ScrollableToolbar?.Clear();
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
            if (OverlayToolbar?.Items != null)
            {
                OverlayToolbar.Items = null;
            }
            if (OverlayToolbar?.TrailingItems != null)
            {
                OverlayToolbar.TrailingItems = null;
            }
            if (OverlayToolbar?.LeadingItems != null)
            {
                OverlayToolbar.LeadingItems= null;
            }
            OverlayToolbar?.Dispose();
            OverlayToolbar?.Children.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar?.Handler?.DisconnectHandler();
            if(OverlayToolbar!= null) OverlayToolbar.Handler = null!;
            OverlayToolbar = null;
            FixedToolbarView = null;
        }

        internal void AddItems(Dictionary<string, (string, Color)> Buttons)
        {
            foreach (var icon in Buttons)
            {
                var materialIcon = new ToolbarButtonIcon(icon.Value.Item1, icon.Value.Item2,null!);
                if (icon.Key == "TextMarkupToolbarBackIcon" && OverlayToolbar != null)
                {
                    OverlayToolbar.BackIcon = materialIcon;
                    if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                    {
                        OverlayToolbar.BackIcon.Rotation = 180;
                    }
                    var backTapGestureRecognizer = new TapGestureRecognizer();
                    backTapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                    OverlayToolbar.BackIcon.GestureRecognizers.Add(backTapGestureRecognizer);
                }
                else
                {
                    materialIcon.Margin = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet ? new Thickness(49,12,49,12) : new Thickness(16,12,20,12);
                    OverlayToolbar?.TrailingItems?.Add(new SfToolbarItem { View = materialIcon, Name = icon.Key });
                    ToolbarItem internalToolbarItem = new ToolbarItem(materialIcon, icon.Key);
                    Items?.AddExistingItem(internalToolbarItem);
                }
            }
            if (OverlayToolbar != null)
            {
                OverlayToolbar.Tapped += TextMarkupToolbar_Tapped;
                OverlayToolbar.Touch += TextMarkupToolbar_Touch;
            }
        }

        private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
        {
            pdfViewer.AnnotationMode = AnnotationMode.None;

            if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
            {
                pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }

            if (pdfViewer.TextMarkupToolbarViewMobile?.OverlayToolbar != null && pdfViewer.TextMarkupToolbarViewMobile.OverlayToolbar.IsVisible == true)
            {
                pdfViewer.TextMarkupToolbarViewMobile.OverlayToolbar.IsVisible = false;
            }
        }

        #endregion

        #region Private methods
        private void TextMarkupToolbar_Touch(object? sender, ToolbarTouchEventArgs e)
        {
            View? ele = e?.ToolbarItem?.View;
            if (ele != null && e?.PointerAction == Syncfusion.Maui.Core.Internals.PointerActions.Pressed)
            {
                ele.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
            }
            else if (ele != null)
            {
                ele.BackgroundColor = Colors.Transparent;
            }
        }

        private void TextMarkupToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            string? tag = e.NewToolbarItem?.Name;
            if (tag != null && pdfViewer != null)
            {
                if (e?.NewToolbarItem?.View != null)
                {
                    e.NewToolbarItem.View.SetAccessibility(tag);
                }
                if (tag.Equals("Highlight"))
                {
                    if (pdfViewer.HighlightEditToolbarViewMobile == null)
                    {
                        pdfViewer.HighlightEditToolbarViewMobile = new HighlightAnnotationToolbarView(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.HighlightEditToolbarViewMobile);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Highlight;
                    if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    {
                        pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                }
                else if (tag.Equals("Underline"))
                {
                    if (pdfViewer.UnderlineEditToolbarViewMobile == null)
                    {
                        pdfViewer.UnderlineEditToolbarViewMobile = new UnderlineAnnotationToolbarView(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.UnderlineEditToolbarViewMobile);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Underline;
                    if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    {
                        pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                }
                else if (tag.Equals("StrikeOut"))
                {
                    if (pdfViewer.StrikeOutEditToolbarViewMobile == null)
                    {
                        pdfViewer.StrikeOutEditToolbarViewMobile = new StrikeOutAnnotationToolbarView(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.StrikeOutEditToolbarViewMobile);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.StrikeOut;
                    if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    {
                        pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                }
                else if (tag.Equals("Squiggly"))
                {
                    if (pdfViewer.SquigglyEditToolbarViewMobile == null)
                    {
                        pdfViewer.SquigglyEditToolbarViewMobile = new SquigglyAnnotationToolbarView(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.SquigglyEditToolbarViewMobile);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Squiggly;
                    if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    {
                        pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                    }
                }
            }
        }
        #endregion

        #region Overriden methods
        internal override void ChangeVisibility(bool e)
        {
            if (OverlayToolbar != null)
            {
                OverlayToolbar.IsVisible = e;
            }
            if (pdfViewer?.ToolbarGridView != null)
            {
                if (!e)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(OverlayToolbar);
                }
            }
        }
        #endregion
    }
}
