using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The header's previous and next arrows: a tap shows the previous or next view; an arrow is
    /// disabled where the minimum or maximum date is already visible.
    /// </summary>
    internal class SchedulerHeaderArrow : HorizontalStackLayout
    {
        private readonly IHeader headerInfo;
        private Button? previousButton;
        private Button? nextButton;

        internal SchedulerHeaderArrow(IHeader headerInfo)
        {
            this.headerInfo = headerInfo;
            UpdateHeaderArrow();
        }

        /// <summary>
        /// Builds the arrows again, in the reading order of the header.
        /// </summary>
        internal void UpdateHeaderArrow()
        {
            ClearHeaderArrows();
            previousButton = CreateArrow(headerInfo.IsRTLLayout ? ">" : "<", "Previous", () => headerInfo.MoveToPreviousView());
            nextButton = CreateArrow(headerInfo.IsRTLLayout ? "<" : ">", "Next", () => headerInfo.MoveToNextView());
            Add(previousButton);
            Add(nextButton);
            UpdateNavigationButtonState();
        }

        /// <summary>
        /// Removes the arrows.
        /// </summary>
        internal void ClearHeaderArrows()
        {
            Clear();
            previousButton = null;
            nextButton = null;
        }

        /// <summary>
        /// Enables each arrow only where there are dates to move to.
        /// </summary>
        internal void UpdateNavigationButtonState()
        {
            if (headerInfo is not ISchedulerViewInfo viewInfo || headerInfo.VisibleDates.Count == 0 || previousButton == null || nextButton == null)
            {
                return;
            }

            var weeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(viewInfo.MonthView);
            previousButton.IsEnabled = SchedulerViewHelper.IsValidPreviousDatesNavigation(headerInfo.VisibleDates, headerInfo.View, weeks, viewInfo.MinimumDateTime);
            nextButton.IsEnabled = SchedulerViewHelper.IsValidNextDatesNavigation(headerInfo.VisibleDates, headerInfo.View, weeks, viewInfo.MaximumDateTime);
        }

        /// <summary>
        /// Lets the arrows take taps, or not.
        /// </summary>
        internal void UpdateHeaderArrowInteraction(bool isInteractionEnabled)
        {
            InputTransparent = !isInteractionEnabled;
        }

        /// <summary>
        /// Gives the arrows the header's text colour and size.
        /// </summary>
        internal void UpdateStyle()
        {
            foreach (var child in Children)
            {
                if (child is Button button)
                {
                    button.TextColor = headerInfo.HeaderView.TextStyle.TextColor;
                    button.FontSize = headerInfo.HeaderView.TextStyle.FontSize;
                }
            }
        }

        /// <summary>
        /// Gets the arrow after (or, with shift, before) the focused view among the arrows, or
        /// null when focus leaves them.
        /// </summary>
        internal View? GetNextFocusableButton(View view, bool isShiftTab)
        {
            var index = Children.IndexOf(view);
            var next = index < 0 ? (isShiftTab ? Children.Count - 1 : 0) : index + (isShiftTab ? -1 : 1);
            return next >= 0 && next < Children.Count ? Children[next] as View : null;
        }

        private Button CreateArrow(string text, string description, Action navigate)
        {
            var button = new Button()
            {
                Text = text,
                WidthRequest = 35,
                Background = Brush.Transparent,
                TextColor = headerInfo.HeaderView.TextStyle.TextColor,
                FontSize = headerInfo.HeaderView.TextStyle.FontSize,
            };
            SemanticProperties.SetDescription(button, description);
            button.Clicked += (sender, e) => navigate();
            return button;
        }
    }
}
