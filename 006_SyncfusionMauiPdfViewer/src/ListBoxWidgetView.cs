namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.Core;
    using System;
    using System.Collections.Generic;
#if ANDROID
    using Android.Widget;
#endif

    /// <summary>
    /// List box widget view that used to render list box field.
    /// </summary>
    internal class ListBoxWidgetView : FormWidgetView
    {
        #region Fields

        /// <summary>
        /// The scroll view that hosts the items.
        /// </summary>
        private ScrollView scrollView;

        /// <summary>
        /// The layout that stacks the item labels.
        /// </summary>
        private VerticalStackLayout stackLayout;

        /// <summary>
        /// Gets or sets a value indicating whether in edit mode.
        /// </summary>
        private bool isInEditMode;

        #endregion

        #region Properties

        /// <summary>
        /// Sets a value indicating whether in edit mode.
        /// </summary>
        internal bool IsInEditMode
        {
            set
            {
                if (isInEditMode != value)
                {
                    this.isInEditMode = value;
                    var listBoxField = this.Widget.Field as ListBoxFormField;
                    if (listBoxField != null)
                        listBoxField.IsInEditMode = value;
                    SetScrollViewState();
                }
            }
        }

        /// <summary>
        /// Sets scrollView state.
        /// </summary>
        private void SetScrollViewState()
        {
        }

        /// <summary>
        /// Gets ListBoxField.
        /// </summary>
        private ListBoxFormField GetListBoxField()
        {
            return this.Widget.Field as ListBoxFormField;
        }

        /// <summary>
        /// Gets or sets the back color for highlighting selected items.
        /// </summary>
        private Color selectedItemColor = Color.FromArgb("#7ba5e1");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxWidgetView"/> class.
        /// </summary>
        internal ListBoxWidgetView(FormWidget widget) : base(widget)
        {
            stackLayout = new VerticalStackLayout();
            scrollView = new ScrollView();
        }

        /// <summary>
        /// Initializes the Layout.
        /// </summary>
        private void Initialize()
        {
            scrollView.InputTransparent = true;
            var strokeSize = (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
            scrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            stackLayout.Padding = new Thickness(strokeSize, strokeSize, 2 * strokeSize, strokeSize);
            stackLayout.Spacing = 0;
            stackLayout.Children.Clear();

            ListBoxFormField listBoxField = GetListBoxField();
            if (listBoxField != null)
            {
                listBoxField.SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
                listBoxField.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                for (int i = 0; i < listBoxField.Items.Count; i++)
                {
                    Label itemLabel = new Label();
                    itemLabel.LineBreakMode = LineBreakMode.NoWrap;
                    var dummyText = " " + listBoxField.Items[i];
                  
                    itemLabel.Text = dummyText;
                    itemLabel.TextColor = Widget.ForeColor;
                    itemLabel.HeightRequest = FormConstants.DefaultItemHeight * AnnotationConstants.PageSizeMultiplier;
                    itemLabel.VerticalOptions = LayoutOptions.Center;
                    itemLabel.VerticalTextAlignment = TextAlignment.Center;
                    itemLabel.FontSize = itemLabel.HeightRequest * 0.75;
                    if (listBoxField.SelectedItems.Contains(listBoxField.Items[i]))
                        itemLabel.BackgroundColor = selectedItemColor;
                    stackLayout.Children.Add(itemLabel);
                }
            }

            scrollView.Content = stackLayout;
            if (!this.Children.Contains(scrollView))
                this.Children.Add(scrollView);
        }

        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                SetSelectedItems();
            });
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Method is triggered when properties changes in field item.
        /// </summary>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);

            if (propertyName == "SelectedItems")
            {
                if (this.Widget.Field is ListBoxFormField field)
                    field.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                DispatcherUtils.Dispatch(this, () =>
                {
                    SetSelectedItems();
                });
            }
        }

        /// <summary>
        /// Sets selected items.
        /// </summary>
        private void SetSelectedItems()
        {
            ListBoxFormField? listBoxField = GetListBoxField();
            bool isScrolled = false;

            for (var i = 0; i < stackLayout.Children.Count; i++)
            {
                if (stackLayout.Children[i] is Label itemLabel)
                {
                    if (listBoxField != null)
                    {
                        var label = listBoxField.Items[i];
                        if (listBoxField.SelectedItems.Contains(label))
                        {
                            itemLabel.BackgroundColor = Color.FromArgb("#7ba5e1");
                            double itemPosition = i * itemLabel.Height;
                            if ((itemPosition < scrollView.ScrollY || itemPosition + itemLabel.Height > scrollView.ScrollY + this.Height) && !isScrolled)
                            {
                                double scrollX = scrollView.ScrollX;
                                scrollView.ScrollToAsync(scrollX, itemPosition, false);
                            }
                            isScrolled = true;
                        }
                        else
                        {
                            itemLabel.BackgroundColor = Colors.Transparent;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method is triggered when size is allocated.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Initialize();
        }

        #endregion
    }
}
