/*
 * Builds and drives the scheduler header from the IHeader it is given. A header template becomes a
 * single template view. Otherwise the header is assembled from optional navigation arrows, a
 * horizontal text stack with a plain label or date picker popup and an optional week number
 * border, and the allowed-views row. The Update methods in the partial files add, remove or
 * restyle these children, then call InvalidateMeasureContent, which runs MeasureContent and
 * ArrangeContent directly. Tap, double tap and long press are hit-tested against the week number's
 * computed position. They are reported to the header as header or week number interactions for the
 * current view date.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Class to perform Header layout operations.
    /// </summary>
    internal partial class HeaderLayout : SfView, ITapGestureListener, IGestureListener, IDoubleTapGestureListener, ILongPressGestureListener, ITouchListener
    {
        #region Fields
        /// <summary>
        /// The size of the header buttons.
        /// </summary>
        private const int HEADER_BUTTON_SIZE = 28;

        /// <summary>
        /// Variable which holds list of allowed views
        /// </summary>
        private List<SchedulerViews> allowedViews = new List<SchedulerViews>();

        /// <summary>
        /// Holds header text view.
        /// </summary>
        private SchedulerLabel? headerTextLabel;

        /// <summary>
        /// Holds header Layout
        /// </summary>
        private SchedulerHeaderStackLayout? headerTextLayout;

        /// <summary>
        /// Holds navigation arrow layout.
        /// </summary>
        private SchedulerHeaderArrow? navigationArrows;

        /// <summary>
        /// Holds header textStyle, arrow background and visible dates.
        /// </summary>
        private IHeader headerInfo;

        /// <summary>
        /// Holds the week number view.
        /// </summary>
        private Syncfusion.Maui.Core.SfIconView? weekNumberView;

        /// <summary>
        /// Holds the border of the week number view.
        /// </summary>
        private Border? weekNumberBorder;

        /// <summary>
        /// Holds the maximum width of the header text.
        /// </summary>
        private double maximumHeaderTextWidth;

        /// <summary>
        /// Holds all allowed responsive views layout
        /// </summary>
        private HeaderAllowedViews? headerAllowedResponsiveView;

        /// <summary>
        /// Holds the header pop up view used to show the date picker.
        /// </summary>
        private HeaderPopUpView? headerPopUpView;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of the <see cref="HeaderLayout"/> class.
        /// </summary>
        /// <param name="header">Holds the header information.</param>
        internal HeaderLayout(IHeader header)
        {
            // The layout itself always flows left to right. RTL is handled by mirrored x positions
            // in ArrangeContent and by the text stack's own FlowDirection.
            FlowDirection = FlowDirection.LeftToRight;
            headerInfo = header;
            // Drawing above the content lets the bottom border line from OnDraw show over the
            // children.
            DrawingOrder = DrawingOrder.AboveContent;

            // In the template branch none of the built-in children are created, so the methods
            // that null-check them do nothing.
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                CreateHeaderTemplateView();
            }
            else
            {
                Margin = new Thickness(0);
                Padding = new Thickness(0);
                // The allowed views list decides whether ArrangeContent reserves 35 units for the
                // row button.
                allowedViews = SchedulerViewHelper.GetAllowedViewCollection(headerInfo.AllowedViews);

                Background = headerInfo.HeaderView.Background;
                headerTextLayout = new SchedulerHeaderStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    FlowDirection = headerInfo.IsRTLLayout == true ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                    HorizontalOptions = LayoutOptions.Fill
                };

                // ShowNavigationArrows is false for the agenda view even when the header enables
                // arrows.
                if (ShowNavigationArrows)
                {
                    navigationArrows = new SchedulerHeaderArrow(headerInfo);
                    Add(navigationArrows);
                }

                // Creates header text Layout
                headerTextLabel = new SchedulerLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    TextColor = header.HeaderView.TextStyle.TextColor,
                    FontSize = header.HeaderView.TextStyle.FontSize,
                    FontAttributes = header.HeaderView.TextStyle.FontAttributes,
                    FontFamily = header.HeaderView.TextStyle.FontFamily,
                    FontAutoScalingEnabled = header.HeaderView.TextStyle.FontAutoScalingEnabled,
                    VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    Padding = new Thickness(5, 5, 5, 5),
                    Text = GetHeaderText(),
                    MaxLines = 1,
                };

                // The label is always created, but only one of label or popup goes into the text
                // stack. The unused label stays available for UpdateHeaderPopUpView to swap back
                // in.
                if (CanShowDatePickerButton() == true)
                {
                    headerPopUpView = new HeaderPopUpView(headerInfo);
                    headerTextLayout.Add(headerPopUpView);
                }
                else
                {
                    headerTextLayout.Add(headerTextLabel);
                }
                // The week number border is appended after the text element, so it follows the
                // text.
                if (CanShowWeekNumber() == true)
                {
                    AddWeekNumberViews();
                }
                Add(headerTextLayout);
                // Children are added as arrows, text stack, then the allowed-views row.
                // ArrangeContent matches them by reference, not by order.
                AddResponsiveUI();
                // Reads VisibleDates, so the header must already hold at least one visible date
                // when it is constructed.
                UpdateMaximumHeaderTextWidth();
            }

            // Listeners are registered for template headers too, so taps on a template still raise
            // header callbacks.
            this.AddTouchListener(this);
            this.AddGestureListener(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the value indicating whether to fail the single tap gesture recognizer.
        /// </summary>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;

        /// <summary>
        /// Get the value to whether to show navigation arrows or not.
        /// </summary>
        private bool ShowNavigationArrows => headerInfo.ShowNavigationArrows && !(headerInfo.View == SchedulerView.Agenda);

        #endregion

        #region Events Callback
        /// <summary>
        /// Occurs when tap the header layout.
        /// </summary>
        /// <param name="e">Holds the tap event information.</param>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // Without a border, the width and height are 0, which collapses the week number hit
            // region.
            double weekNumberWidth = weekNumberBorder?.Bounds.Width ?? 0;
            double weekNumberHeight = weekNumberBorder?.Bounds.Height ?? 0;
            var totalWidth = CalculateTotalWidth();

            HandleTapEvent(e, totalWidth, weekNumberWidth, weekNumberHeight);
        }

        /// <summary>
        /// Occurs when double tap the header layout.
        /// </summary>
        /// <param name="e">Holds the tap event information.</param>
        void IDoubleTapGestureListener.OnDoubleTap(TapEventArgs e)
        {
            double weekNumberWidth = weekNumberBorder?.Width ?? 0;
            double weekNumberHeight = weekNumberBorder?.Height ?? 0;
            var totalWidth = CalculateTotalWidth();

            HandleTapEvent(e, totalWidth, weekNumberWidth, weekNumberHeight);
        }

        /// <summary>
        /// On long press the header layout.
        /// </summary>
        /// <param name="e">Holds the long press event information.</param>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            double weekNumberWidth = weekNumberBorder?.Width ?? 0;
            double weekNumberHeight = weekNumberBorder?.Height ?? 0;
            var totalWidth = CalculateTotalWidth();
            var interactionPoint = e.TouchPoint;

            // Long press tests the week number region directly, without the CanShowWeekNumber and
            // header height checks that taps use.
            if (IsTapWithinWeekNumber(interactionPoint.X, interactionPoint.Y, totalWidth, weekNumberWidth, weekNumberHeight))
            {
                // The week number is computed from the start of the visible week, using the
                // header's calendar type and first day of week.
                DateTime actualDate = SchedulerDateTimeHelper.GetWeekStartDate(headerInfo.VisibleDates);
                int weekNumber = SchedulerViewHelper.GetWeekNumber(headerInfo.CalendarType, actualDate, headerInfo.FirstDayOfWeek);
                OnInteractionEvent(false, true, 0, weekNumber);
            }
            else
            {
                // tapCount is irrelevant here because a non-touch interaction always raises the
                // long-press callback.
                OnInteractionEvent(false, false, 0);
            }
        }

        /// <summary>
        /// The method is called when there is an touch.
        /// </summary>
        /// <param name="e"> Holds the touch information.</param>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Update visible dates.
        /// </summary>
        internal void UpdateVisibleDates()
        {
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                // A template header is rebound or rebuilt, since it has no label or popup to
                // update.
                UpdateHeaderTemplateView();
            }
            else
            {
                if (headerTextLabel != null)
                {
                    headerTextLabel.Text = GetHeaderText();
                }

                if (headerPopUpView != null)
                {
                    headerPopUpView.UpdateHeaderText(GetHeaderText());
                    // The popup also receives the display date, using the same six-week
                    // middle-date rule as the text.
                    headerInfo.UpdateHeaderDisplayDate(GetHeaderDisplayDateTime());
                }

                navigationArrows?.UpdateNavigationButtonState();

                if (weekNumberView != null)
                {
                    // The week number view redraws so that it can show the number for the new
                    // dates.
                    weekNumberView.InvalidateDrawable();
                }
            }

            // Avoid calling measure and arrange, when header height is not set in maui.
            if (Width <= 0 || Height <= 0)
            {
                return;
            }

            // Re-running layout keeps positions in line with the new text width.
            InvalidateMeasureContent();
        }

        /// <summary>
        /// Update header text.
        /// </summary>
        internal void UpdateHeaderText()
        {
            if (headerTextLabel != null)
            {
                // Text is pushed to both the label and the popup when they exist, even though only
                // one is in the text stack.
                headerTextLabel.Text = GetHeaderText();
            }

            if (headerPopUpView != null)
            {
                headerPopUpView.UpdateHeaderText(GetHeaderText());
                headerInfo.UpdateHeaderDisplayDate(GetHeaderDisplayDateTime());
            }

            // Avoid calling measure and arrange, when header height is not set in maui.
            if (Width <= 0 || Height <= 0)
            {
                return;
            }

            InvalidateMeasureContent();
        }

        /// <summary>
        /// Update header layout flow direction.
        /// </summary>
        internal void UpdateHeaderLayoutFlowDirection()
        {
            if (headerTextLayout == null)
            {
                return;
            }

            // Only the text stack's direction flips; the header's own positions are mirrored in
            // ArrangeContent.
            headerTextLayout.FlowDirection = (headerInfo.IsRTLLayout == true) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            UpdateHeaderText();
        }

        /// <summary>
        /// Update today button to reflect necessary properties.
        /// </summary>
        internal void UpdateTodayButton()
        {
            // Called when show today button is changed
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                return;
            }
            else
            {
                if (headerInfo.ShowTodayButton == true)
                {
                    // The allowed-views row owns the today button, so showing and removing it are
                    // delegated there.
                    headerAllowedResponsiveView?.UpdateTodayButton();
                }
                else
                {
                    headerAllowedResponsiveView?.RemoveTodayIconButton();
                }

                // On phones, the timeline week range format depends on ShowTodayButton, so the
                // text is rebuilt.
                if (headerInfo.View == SchedulerView.TimelineWeek || headerInfo.View == SchedulerView.TimelineWorkWeek)
                {
                    UpdateHeaderText();
                }

                // Runs layout immediately, so the row button and text width reflect the change.
                InvalidateMeasureContent();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The week number gets a quarter of the header text width, capped at 75. Example: 200
        /// gives 50 and 400 gives 75. A negative width gives a negative result.
        /// </summary>
        private double GetMaximumWeekNumberWidth(double headerTextWidth)
        {
            return ((headerTextWidth / 4) < 75) ? (headerTextWidth / 4) : 75;
        }

        private void AddWeekNumberViews()
        {
            // The 15-unit vertical margin insets the rounded badge from the top and bottom of the
            // text stack. The 5-unit side margins also count in CalculateTotalWidth.
            weekNumberBorder = new Border
            {
                Stroke = Brush.Transparent,
                StrokeThickness = 1,
                Background = SchedulerViewHelper.GetWeekNumberBackground(headerInfo.View, headerInfo.WeekNumberStyle),
                StrokeShape = new RoundRectangle() { CornerRadius = 4 },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 15),
            };

            Color borderColor = SchedulerViewHelper.BrushToColorConverter(headerInfo.CellBorderBrush);
            Color todayHighlightColor = SchedulerViewHelper.BrushToColorConverter(headerInfo.TodayHighlightBrush);

            var textStyle = new SchedulerTextStyle
            {
                TextColor = headerInfo.WeekNumberStyle.TextStyle.TextColor,
                FontSize = SchedulerViewHelper.GetWeekNumberFontSize(headerInfo.WeekNumberStyle, headerInfo.View, headerInfo.DaysViewNumberOfVisibleDays),
                FontAttributes = headerInfo.WeekNumberStyle.TextStyle.FontAttributes,
                FontFamily = headerInfo.WeekNumberStyle.TextStyle.FontFamily,
                FontAutoScalingEnabled = headerInfo.WeekNumberStyle.TextStyle.FontAutoScalingEnabled
            };

            // The same text is used for the display and the accessibility semantics node;
            // SetWeekNumberViewSize trims both later.
            var text = SchedulerViewHelper.GetHeaderWeekNumberText(headerInfo);
            var semanticsNode = new SemanticsNode { Id = 0, Text = text, IsTouchEnabled = false };
            // TrimWeekNumberText is passed as a callback, so the icon view can shorten the text to
            // whatever width it is given.
            weekNumberView = new SfIconView(SfIcon.WeekNumber, textStyle, text, borderColor, todayHighlightColor, false, headerInfo.IsRTLLayout,
                TrimWeekNumberText, false, semanticsNode, null);
            weekNumberBorder.Content = weekNumberView;

            if (headerTextLayout != null)
            {
                // Without a text stack the border is created but not shown.
                headerTextLayout.Add(weekNumberBorder);
            }
        }

        private string TrimWeekNumberText(double weekNumberViewWidth, string text)
        {
            return SchedulerViewHelper.TrimWeekNumberText(weekNumberViewWidth, text, headerInfo);
        }

        private bool CanShowWeekNumber()
        {
            // Shown only when ShowWeekNumber is set, and in one of three cases:
            // IsSingleNumberOfDay holds for the view; it is a timeline view other than timeline
            // month; or it is a horizontal resource view on desktop.
            return headerInfo.ShowWeekNumber
                    && (!(!SchedulerViewHelper.IsSingleNumberOfDay(headerInfo.View, headerInfo.DaysViewNumberOfVisibleDays)
                        && (!SchedulerViewHelper.IsTimelineView(headerInfo.View) || headerInfo.View == SchedulerView.TimelineMonth))
                        || SchedulerViewHelper.IsHorizontalResourceViewDesktop((ISchedulerViewInfo)headerInfo));
        }

        private void AddResponsiveUI()
        {
            // The allowed-views row is always created in the non-template branch, even with no
            // allowed views.
            headerAllowedResponsiveView = new HeaderAllowedViews(headerInfo);
            Add(headerAllowedResponsiveView);
        }

        /// <summary>
        /// Sums the widths from the leading edge through the week number: border width plus its
        /// trailing margin, then the arrows and before-padding, then the visible text. Example:
        /// with arrows 70, padding 0, label 150, border 40 and margin 5, the total is 265.
        /// </summary>
        private double CalculateTotalWidth()
        {
            double weekNumberViewWidth = 0;
            double arrowBeforePadding = SchedulerViewHelper.GetHeaderArrowBeforePadding();
            double totalWidth = 0;
            if (weekNumberBorder != null)
            {
                // RTL uses the left margin because the trailing side is on the left.
                var marginValue = headerInfo.IsRTLLayout == true ? weekNumberBorder.Margin.Left : weekNumberBorder.Margin.Right;
                weekNumberViewWidth = weekNumberBorder.Bounds.Width;
                totalWidth += weekNumberViewWidth + marginValue;
            }

            if (ShowNavigationArrows && navigationArrows != null)
            {
                totalWidth += navigationArrows.Width + arrowBeforePadding;
            }

            // The text width comes from whichever element is shown: the plain label or the popup's
            // own label.
            if (CanShowDatePickerButton() == false)
            {
                if (headerTextLabel != null)
                {
                    totalWidth += headerTextLabel.Width;
                }
            }
            else
            {
                if (headerPopUpView != null)
                {
                    totalWidth += headerPopUpView.HeaderLabelViewWidth();
                }
            }

            return totalWidth;
        }

        private bool IsTapWithinWeekNumber(double x, double y, double totalWidth, double weekNumberViewWidth, double weekNumberViewHeight)
        {
            var isRTL = headerInfo.IsRTLLayout;
            // In LTR the badge spans from totalWidth minus its width to totalWidth; the earlier
            // example gives 225 to 265. In RTL it is mirrored from the header's right edge.
            var weekNumberX = isRTL ? (Width - totalWidth) : totalWidth - weekNumberViewWidth;
            // The badge is assumed to be vertically centred in the header.
            var weekNumberY = (Height - weekNumberViewHeight) / 2;

            return (x >= weekNumberX && x <= (weekNumberX + weekNumberViewWidth))
                && (y >= weekNumberY && y <= (weekNumberViewHeight + weekNumberY));
        }

        private void HandleTapEvent(TapEventArgs e, double totalWidth, double weekNumberViewWidth, double weekNumberViewHeight)
        {
            // Taps count as week number taps only when the week number can show, the header has
            // height, and the point lies in the badge.
            if (CanShowWeekNumber() && headerInfo.HeaderView.Height > 0 && IsTapWithinWeekNumber(e.TapPoint.X, e.TapPoint.Y,
                    totalWidth, weekNumberViewWidth, weekNumberViewHeight))
            {
                DateTime actualDate = SchedulerDateTimeHelper.GetWeekStartDate(headerInfo.VisibleDates);
                int weekNumber = SchedulerViewHelper.GetWeekNumber(headerInfo.CalendarType, actualDate, headerInfo.FirstDayOfWeek);
                // The tap count is forwarded so that OnInteractionEvent can tell single taps from
                // double taps.
                OnInteractionEvent(true, true, e.TapCount, weekNumber);
            }
            else
            {
                OnInteractionEvent(true, false, e.TapCount);
            }
        }

        private void UpdateWeekNumberStyle()
        {
            if (weekNumberBorder != null)
            {
                // The background depends on the current view as well as the week number style.
                weekNumberBorder.Background = SchedulerViewHelper.GetWeekNumberBackground(headerInfo.View, headerInfo.WeekNumberStyle);
            }

            if (weekNumberView != null)
            {
                // A fresh text style is built because the font size depends on the view and its
                // visible day count.
                var textStyle = new SchedulerTextStyle
                {
                    TextColor = headerInfo.WeekNumberStyle.TextStyle.TextColor,
                    FontSize = SchedulerViewHelper.GetWeekNumberFontSize(headerInfo.WeekNumberStyle, headerInfo.View, headerInfo.DaysViewNumberOfVisibleDays),
                    FontAttributes = headerInfo.WeekNumberStyle.TextStyle.FontAttributes,
                    FontFamily = headerInfo.WeekNumberStyle.TextStyle.FontFamily,
                    FontAutoScalingEnabled = headerInfo.WeekNumberStyle.TextStyle.FontAutoScalingEnabled
                };

                weekNumberView.UpdateStyle(textStyle);
            }
        }


        private void MeasureHeaderTextLayout(double maximumHeaderWidth, double height)
        {
            // A zero or negative size skips measuring. This happens when MeasureContent maps an
            // infinite constraint to 0.
            if (maximumHeaderWidth <= 0 || height <= 0)
            {
                return;
            }

            var headerTextWidth = maximumHeaderWidth;
            if (weekNumberBorder != null)
            {
                // The week number takes its capped quarter of the width first, and the text gets
                // the rest. Example: 300 gives the week number 75 and the text 225.
                double weekNumberViewWidth = GetMaximumWeekNumberWidth(maximumHeaderWidth);
                // Week number view is added to the text layout, so it is measured along with the text layout.
                var weekNumberViewLayout = headerTextLayout?.Children.FirstOrDefault(e => e == weekNumberBorder);
                // Only the border actually inside the text stack is measured.
                weekNumberViewLayout?.Measure(weekNumberViewWidth, height);
                SetWeekNumberViewSize(weekNumberViewWidth);
                headerTextWidth -= weekNumberViewWidth;
            }

            if (headerTextLayout != null)
            {
                if (headerPopUpView != null)
                {
                    headerPopUpView.Measure(headerTextWidth, height);
                    // The popup and its inner label are both measured, so HeaderLabelViewWidth
                    // reflects the new width.
                    headerPopUpView.MeasureHeaderTextLabel(headerTextWidth, height);
                }
                else if (headerTextLabel != null)
                {
                    headerTextLabel.Measure(headerTextWidth, height);
                }

                // The whole stack is then measured with the full width, including the week
                // number's share.
                headerTextLayout.Measure(maximumHeaderWidth, height);
            }
        }

        private void SetWeekNumberViewSize(double weekNumberViewWidth)
        {
            if (weekNumberView == null)
            {
                return;
            }

            // 12 units of horizontal padding are kept around the text. Example: a 60-unit
            // allowance trims the text to fit 48 and requests the text width plus 12.
            int padding = 12;
            var weekNumberText = SchedulerViewHelper.GetHeaderWeekNumberText(headerInfo);
            weekNumberText = SchedulerViewHelper.TrimWeekNumberText(weekNumberViewWidth - padding, weekNumberText, headerInfo);

            var fontSize = SchedulerViewHelper.GetWeekNumberFontSize(headerInfo.WeekNumberStyle, headerInfo.View, headerInfo.DaysViewNumberOfVisibleDays);
            var weekNumberSize = StringExtensions.Measure(weekNumberText, fontSize,
                                  headerInfo.WeekNumberStyle.TextStyle.FontAttributes,
                                  headerInfo.WeekNumberStyle.TextStyle.FontFamily);

            weekNumberView.Text = weekNumberText;
            // The semantics text follows the trimmed display text.
            weekNumberView.UpdateSemantics(weekNumberText, null);
            weekNumberView.WidthRequest = weekNumberSize.Width + padding;
            // The height adds 6 units of vertical room to the measured text height.
            weekNumberView.HeightRequest = weekNumberSize.Height + 6;

        }

        private void OnInteractionEvent(bool isTouch, bool isWeekNumberRegion, int tapCount = 1, int weekNumber = -1)
        {
            // The callbacks report the first visible date, except for six-week months.
            DateTime currentViewDate = headerInfo.VisibleDates[0];

            if (headerInfo.View == SchedulerView.Month && headerInfo.NumberOfVisibleWeeks == 6)
            {
                currentViewDate = headerInfo.VisibleDates[(headerInfo.VisibleDates.Count) / 2];
                // For six-week months, the middle date is reduced to the first day of its month.
                // Example: with 42 dates, index 21 gives the 1st of that month.
                currentViewDate = new DateTime(currentViewDate.Year, currentViewDate.Month, 1);
            }

            if (isTouch)
            {
                // Only tap counts of 1 and 2 raise callbacks; other counts are ignored.
                if (tapCount == 1)
                {
                    ((ISchedulerTouchGesture)headerInfo).OnTappedCallBack(new SchedulerTappedEventArgs() { Date = currentViewDate, Element = isWeekNumberRegion ? SchedulerElement.WeekNumber : SchedulerElement.Header, WeekNumber = weekNumber }, false);
                }
                else if (tapCount == 2)
                {
                    // The week number stays -1 unless the interaction was inside the week number
                    // region.
                    headerInfo.OnDoubleTappedCallBack(new SchedulerDoubleTappedEventArgs() { Date = currentViewDate, Element = isWeekNumberRegion ? SchedulerElement.WeekNumber : SchedulerElement.Header, WeekNumber = weekNumber });
                }
            }
            else
            {
                // Long presses always use the long-press callback, whatever the tap count.
                headerInfo.OnLongPressedCallBack(new SchedulerLongPressedEventArgs() { Date = currentViewDate, Element = isWeekNumberRegion ? SchedulerElement.WeekNumber : SchedulerElement.Header, WeekNumber = weekNumber });
            }
        }

        private void CreateHeaderTemplateView()
        {
            var template = headerInfo.HeaderView.HeaderTemplate;
            var headerViewInfo = GetHeaderViewInfo();

            if (template is DataTemplateSelector selector)
            {
                // The selector gets the header details as its item and the HeaderView as its
                // container.
                template = selector.SelectTemplate(headerViewInfo, headerInfo.HeaderView);
            }

            var headerView = SchedulerViewHelper.CreateTemplateView(template, headerViewInfo, headerInfo.IsRTLLayout);
            // The created view becomes the header's only child, and the measure and arrange
            // template branches rely on that.
            Add(headerView);
        }

        private void UpdateHeaderTemplateView()
        {
            // Nothing to bind when there is no template child or there are no visible dates.
            if (Children.Count == 0 || headerInfo.VisibleDates.Count == 0)
            {
                return;
            }
            else if (headerInfo.HeaderView.HeaderTemplate is DataTemplateSelector)
            {
                // A selector may choose a different template for new dates, so the view is rebuilt
                // rather than rebound.
                Children.Clear();
                CreateHeaderTemplateView();
            }
            else
            {
                ((View)Children[0]).BindingContext = GetHeaderViewInfo();
            }
        }

        private SchedulerHeaderDetails GetHeaderViewInfo()
        {
            var dates = headerInfo.VisibleDates;
            // The week number uses the start of the visible week, the same as the tap and
            // long-press handlers.
            DateTime actualDate = SchedulerDateTimeHelper.GetWeekStartDate(dates);
            int weekNumber = SchedulerViewHelper.GetWeekNumber(headerInfo.CalendarType, actualDate, headerInfo.FirstDayOfWeek);
            var headerDetails = new SchedulerHeaderDetails();

            if (headerInfo.View == SchedulerView.Month)
            {
                // Month views report the range of the current month's dates rather than the
                // padding dates from neighbouring months.
                var currentMonthDates = SchedulerDateTimeHelper.GetCurrentMonthDates(dates);
                headerDetails.StartDate = currentMonthDates[0];
                headerDetails.EndDate = currentMonthDates[currentMonthDates.Count - 1];
            }
            else
            {
                headerDetails.StartDate = dates[0];
                headerDetails.EndDate = dates[dates.Count - 1];
            }

            headerDetails.Text = GetHeaderText();
            headerDetails.WeekNumber = weekNumber;
            // AllowedViews is exposed so that a template can offer view switching.
            headerDetails.AllowedViews = headerInfo.AllowedViews;

            return headerDetails;
        }

        private void InvalidateMeasureContent()
        {
            // Measure and arrange while updating header or header value with header template
            MeasureContent(Width, Height);
            // Measure and arrange run synchronously against the current Width and Height. Before
            // the first size allocation these are not positive, so the measure step skips the text
            // stack.
            ArrangeContent(new Rect(0, 0, Width, Height));
        }
        #endregion
    }
}
