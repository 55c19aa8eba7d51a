using System;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The drop-down that lists the allowed views; choosing one shows it and closes the list.
    /// </summary>
    internal class DropDownLayout : SchedulerLayout
    {
        private readonly IHeader headerInfo;
        private readonly VerticalStackLayout list = new VerticalStackLayout();

        internal DropDownLayout(IHeader headerInfo)
        {
            this.headerInfo = headerInfo;
            Add(list);
            UpdateSelectedView();
        }

        /// <summary>
        /// Lists the allowed views again, the current one marked.
        /// </summary>
        internal void UpdateSelectedView()
        {
            list.Clear();
            foreach (var allowedView in SchedulerViewHelper.GetAllowedViewCollection(headerInfo.AllowedViews))
            {
                var view = SchedulerViewHelper.GetSchedulerViewFromAllowedView(allowedView);
                var item = new Button()
                {
                    Text = SfSchedulerResources.GetLocalizedString(view.ToString()),
                    FontAttributes = view == headerInfo.View ? FontAttributes.Bold : FontAttributes.None,
                };
                item.Clicked += (sender, e) =>
                {
                    IsVisible = false;
                    ((SfScheduler)headerInfo).View = view;
                };
                list.Add(item);
            }

            UpdateStyle();
        }

        /// <summary>
        /// Gives the list the header's text style and the cell border colour.
        /// </summary>
        internal void UpdateStyle()
        {
            list.Background = headerInfo.HeaderView.Background;
            foreach (var item in list.Children.OfType<Button>())
            {
                item.TextColor = headerInfo.HeaderView.TextStyle.TextColor;
                item.FontSize = headerInfo.HeaderView.TextStyle.FontSize;
                item.BorderColor = SchedulerViewHelper.BrushToColorConverter(headerInfo.CellBorderBrush);
            }
        }

        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            list.Measure(widthConstraint, heightConstraint);
            return new Size(double.IsFinite(widthConstraint) ? widthConstraint : list.DesiredSize.Width, double.IsFinite(heightConstraint) ? heightConstraint : list.DesiredSize.Height);
        }

        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            // The list hangs from the header's end edge.
            var size = list.DesiredSize;
            var left = headerInfo.IsRTLLayout ? bounds.Left : bounds.Right - size.Width;
            list.Arrange(new Rect(left, bounds.Top + headerInfo.HeaderView.Height, size.Width, size.Height));
            return bounds.Size;
        }
    }

    /// <summary>
    /// The drop-down calendar of the header's date picker: it opens on the date the header shows,
    /// and a picked date is shown in the scheduler and closes the calendar.
    /// </summary>
    internal class CalendarDropDownLayout : ContentView
    {
        private readonly DatePicker picker;
        private bool isDisplayDateUpdate;

        internal CalendarDropDownLayout(IHeader headerInfo, DateTime displayDate)
        {
            var viewInfo = (ISchedulerViewInfo)headerInfo;
            picker = new DatePicker()
            {
                Date = displayDate.Date,
                MinimumDate = viewInfo.MinimumDateTime,
                MaximumDate = viewInfo.MaximumDateTime,
                VerticalOptions = LayoutOptions.Start,
            };
            picker.DateSelected += (sender, e) =>
            {
                // Opening the calendar on the header's date picks nothing.
                if (isDisplayDateUpdate)
                {
                    return;
                }

                if (e.NewDate is DateTime date)
                {
                    ((SfScheduler)headerInfo).DisplayDate = date;
                }

                headerInfo.CloseCalendarView();
            };
            Content = picker;
        }

        /// <summary>
        /// Opens the calendar on the date.
        /// </summary>
        internal void UpdateDisplayDate(DateTime date)
        {
            isDisplayDateUpdate = true;
            picker.Date = date.Date;
            isDisplayDateUpdate = false;
        }
    }
}
