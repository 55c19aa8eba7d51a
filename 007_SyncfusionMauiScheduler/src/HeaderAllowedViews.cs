/*
 * Builds and lays out the right-hand group of scheduler header controls: a Today text button, an
 * optional divider, a combo box showing the current view, a compact Today icon button and a "more"
 * icon button that opens the allowed-views list. The constructor creates every control hidden.
 * Each measure pass calls UpdateAllowedViewLayout, which uses the available width to show either
 * the wide set (Today text, divider, combo box) or the compact set (Today icon, more icon).
 * LayoutArrangeChildren then places the visible children, right-aligned for left-to-right headers
 * and mirrored for right-to-left ones, using fixed widths that LayoutMeasure and GetTotalWidth
 * repeat. Clicks and accessibility nodes forward to the header, which moves to today or opens the
 * allowed views.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a custom view for displaying a header with various allowed views, including buttons and dropdowns.
    /// </summary>
    internal class HeaderAllowedViews : SchedulerLayout
    {
        #region  Fields

        /// <summary>
        /// Stores the header configuration for the current scheduler instance.
        /// </summary>
        private IHeader headerInfo;

        /// <summary>
        /// Represents the "Today" text button used to navigate to the current date in the calendar view.
        /// </summary>
        private SfIconButton? todayTextButton;

        /// <summary>
        /// Represents a visual divider used to separate elements in the view.
        /// </summary>
        private SfIconView? dividerView;

        /// <summary>
        /// Represents the combo box button that lets users switch between scheduler views.
        /// </summary>
        private SfIconButton? comboBoxButton;

        /// <summary>
        /// An icon button that displays additional options for the allowed views in the scheduler view.
        /// </summary>
        private SfIconButton? moreIconButton;

        /// <summary>
        /// Represents the button used to navigate back to today's date in the schedule.
        /// </summary>
        private SfIconButton? todayIconButton;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderAllowedViews"/> class.
        /// </summary>
        internal HeaderAllowedViews(IHeader header)
        {
            // headerInfo must be set before AddAllowedViewsButton runs, because building the
            // children reads ShowTodayButton, ShowAllowedViews, AllowedViews, the current View and
            // the header text style from it.
            this.headerInfo = header;
            // Every control created here starts with Visibility false, so nothing shows until the
            // first measure pass runs UpdateAllowedViewLayout.
            this.AddAllowedViewsButton();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the next focusable button in the header depending on direction and availability.
        /// </summary>
        internal View? GetNextFocusableButton(View? currentButton, bool forward)
        {
            // In this direction the walk runs from the Today buttons toward the combo box or more
            // icon, and reaching either of those ends it with null. A null currentButton is not a
            // child, so it also ends with null.
            if (!forward)
            {
                if (this.comboBoxButton == currentButton || this.moreIconButton == currentButton)
                {
                    return null;
                }
                else if (currentButton != null && Children.Contains(currentButton))
                {
                    // A child that is not an SfIconButton, such as the divider, or a hidden button
                    // restarts at the first visible control. The order of preference is Today
                    // text, Today icon, combo box, then more icon.
                    if (currentButton is not SfIconButton btn || !btn.Visibility)
                    {
                        if (this.todayTextButton != null && this.todayTextButton.Visibility)
                        {
                            return this.todayTextButton;
                        }
                        else if (this.todayIconButton != null && this.todayIconButton.Visibility)
                        {
                            return this.todayIconButton;
                        }
                        else if (this.comboBoxButton != null && this.comboBoxButton.Visibility)
                        {
                            return this.comboBoxButton;
                        }
                        else if (this.moreIconButton != null && this.moreIconButton.Visibility)
                        {
                            return this.moreIconButton;
                        }
                        else
                        {
                            // Last resort: the first child is returned only when it is a visible
                            // SfIconButton, otherwise null.
                            var child = this.Children.ElementAt(0) as SfIconButton;
                            return child is { Visibility: true } ? child : null;
                        }
                    }
                    else
                    {
                        // From a visible button, focus jumps straight to the combo box or the more
                        // icon. After UpdateAllowedViewLayout at most one of these is visible,
                        // because the wide layout shows the combo box and the compact layout shows
                        // the more icon.
                        if (this.comboBoxButton != null && comboBoxButton.Visibility)
                        {
                            return comboBoxButton;
                        }
                        else if (this.moreIconButton != null && moreIconButton.Visibility)
                        {
                            return moreIconButton;
                        }
                        else
                        {
                            // With neither visible, focus steps by child index. From the Today
                            // text button at index 0 it skips two places, over the divider at
                            // index 1, so the target index is 2.
                            var currentIndex = this.Children.IndexOf(currentButton);
                            var targetIndex = currentButton == this.todayTextButton ? (currentIndex + 2) : (currentIndex + 1);

                            // A target past the last child gives no result and falls through to
                            // the final null.
                            if (targetIndex >= 0 && targetIndex < this.Children.Count)
                            {
                                var child = this.Children.ElementAt(targetIndex) as SfIconButton;
                                return child is { Visibility: true } ? child : null;
                            }
                        }
                    }
                }
            }
            else
            {
                // A Today button ends the walk in this direction, but only when both Today buttons
                // exist. With just one of them, the checks below run instead.
                if ((this.todayIconButton == currentButton || this.todayTextButton == currentButton) && this.todayIconButton != null && this.todayTextButton != null)
                {
                    return null;
                }

                // From the combo box or more icon, focus moves to the Today text button if it is
                // showing, otherwise to the Today icon. If neither is visible, the result is null.
                if (this.comboBoxButton == currentButton || moreIconButton == currentButton)
                {
                    if (this.todayTextButton != null && this.todayTextButton.Visibility)
                    {
                        return this.todayTextButton;
                    }
                    else if (this.todayIconButton != null && this.todayIconButton.Visibility)
                    {
                        return this.todayIconButton;
                    }
                }
                else if (currentButton == null)
                {
                    // With no current focus, the walk enters at the combo box, then the more icon,
                    // then the last visible icon button in child order.
                    if (this.comboBoxButton != null && this.comboBoxButton.Visibility)
                    {
                        return this.comboBoxButton;
                    }
                    else if (this.moreIconButton != null && this.moreIconButton.Visibility)
                    {
                        return this.moreIconButton;
                    }
                    else
                    {
                        return this.Children.LastOrDefault(c => c is SfIconButton { Visibility: true }) as SfIconButton;
                    }
                }
                else
                {
                    // Any other button is identified by its label. Its icon text is compared with
                    // the localized name of each allowed view, which gives that view's position in
                    // AllowedViews.
                    List<SchedulerViews> listOfAllowedViews = SchedulerViewHelper.GetAllowedViewCollection(this.headerInfo.AllowedViews);
                    string? currentButtonString = null;

                    // A button whose effects view does not hold an SfIconView leaves
                    // currentButtonString null, so no view name matches it.
                    if (currentButton is SfIconButton b)
                    {
                        if (b.EffectsView is { Content: SfIconView iconView })
                        {
                            currentButtonString ??= iconView.Text;
                        }
                    }

                    var viewIndex = listOfAllowedViews.FindIndex(a => SfSchedulerResources.GetLocalizedString(a.ToString()) == currentButtonString);
                    if (viewIndex < 0)
                    {
                        // A label that names no allowed view ends the walk.
                        return null;
                    }
                    else if (viewIndex == 0)
                    {
                        // The button for the first allowed view leads to whichever Today button is
                        // visible.
                        if (this.todayTextButton != null && this.todayTextButton.Visibility)
                        {
                            return this.todayTextButton;
                        }
                        else if (this.todayIconButton != null && this.todayIconButton.Visibility)
                        {
                            return this.todayIconButton;
                        }
                    }
                    else
                    {
                        // A later view steps to the previous child. That child is returned only
                        // when it is a visible SfIconButton, so a hidden neighbor or the divider
                        // gives null.
                        int index = this.Children.IndexOf(currentButton);

                        if (index - 1 >= 0)
                        {
                            var child = this.Children.ElementAt(index - 1) as SfIconButton;
                            return child is { Visibility: true } ? child : null;
                        }
                    }
                }
            }

            // Every path that has not returned a control ends here with null.
            return null;
        }

        /// <summary>
        /// Arranges the child controls within the header layout and positions them according to RTL or LTR and responsive layout rules.
        /// </summary>
        /// <param name="bounds">The available area for layout arrangement.</param>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            // All positions come from fixed widths plus each label measured at font size 12. These
            // widths must stay in step with LayoutMeasure and GetTotalWidth, or the right-aligned
            // start point drifts.
            bool isRTL = this.headerInfo.IsRTLLayout;
            var maximumIconWidth = GetIconWidth();
            // The extra 40 added to a text button's label width widens its tap area. LayoutMeasure
            // and GetTotalWidth add the same 40.
            var todayTextButtonWidth = 40;
            // A 6-unit gap follows each text button and the divider. It is also the left inset
            // used in right-to-left layouts.
            var dropdownIconMargin = 6;
            var viewMoreIconMargin = 20;
            SchedulerViewHelper.EnableLiquidGlassEffect(this.headerInfo);

            int space = 0;

            // The margin is reassigned to 10 before any use, so both the left-to-right start and
            // the right-to-left icon offset use 10.
            viewMoreIconMargin = 10;
            // Left to right, the row is right-aligned. For example, a Today label of 30 counts 76,
            // the divider 26 and a combo label of 50 plus a 20 chevron counts 116, for a total of
            // 218. In 400 of width, the first child starts at 400 - 218 - 10 = 172. Right to left,
            // x starts at 6 and is reset per child below.
            double x = isRTL ? dropdownIconMargin : (bounds.Width - GetTotalWidth(bounds)) - viewMoreIconMargin - space;

            foreach (var child in Children)
            {
                // Children with IsVisible false are skipped here, in LayoutMeasure and in
                // GetTotalWidth alike, so the total width and the positions cover the same set.
                if (child is View view && !view.IsVisible)
                {
                    continue;
                }

                var iconView = GetIconView(child);
                if (iconView != null)
                {
                    // The label is measured with the header's font attributes and family at size
                    // 12, the size used by the text buttons' style. The combo box's ChevronDown
                    // icon adds 20 for the arrow.
                    var size = iconView.Text.Measure(12, this.headerInfo.HeaderView.TextStyle.FontAttributes, this.headerInfo.HeaderView.TextStyle.FontFamily);
                    if (iconView.Icon == SfIcon.ChevronDown)
                    {
                        size.Width += GetDropdownIconWidth();
                    }

                    // In right-to-left layouts x is set before each arrange instead of being
                    // advanced after it. Every branch below assigns or decrements x for the
                    // current child.
                    if (isRTL)
                    {
                        if (this.Children.IndexOf(child) == 0)
                        {
                            //// X position for the View button if it is RTL
                            if (this.headerInfo.ShowTodayButton)
                            {
                                // With the Today button shown, the first child is the Today text
                                // button. It sits at the total width minus its own arranged width:
                                // with a total of 218 and a label of 30, x = 218 - 30 - 40 = 148.
                                x = GetTotalWidth(bounds) - size.Width - todayTextButtonWidth;
                            }
                            else
                            {
                                // Without the Today button, the first child is the combo box when
                                // allowed views are shown. It is placed 6 past the total width.
                                x = GetTotalWidth(bounds) + dropdownIconMargin;
                            }
                        }
                        else if (iconView.Icon == SfIcon.ChevronDown && !this.headerInfo.ShowTodayButton)
                        {
                            // A combo box without a Today button is pinned at the 6-unit left
                            // inset.
                            x = dropdownIconMargin;
                        }
                        else
                        {
                            //// These conditions are only applied if RTL is enabled.
                            if (iconView.Icon == SfIcon.DividerView)
                            {
                                // The divider steps left by its fixed 20 plus the 6 gap.
                                x -= GetDividerWidth() + dropdownIconMargin;
                            }
                            else if (iconView.Icon != SfIcon.Today && iconView.Icon != SfIcon.CalendarToday)
                            {
                                // A text button other than the Today ones steps left by its label,
                                // the 40 tap padding and the 6 gap. Today text and Today icon
                                // leave x unchanged in this branch.
                                if (!this.headerInfo.ShowTodayButton && iconView.Icon == SfIcon.ChevronDown)
                                {
                                    x = dropdownIconMargin;
                                }
                                else
                                {
                                    x -= size.Width + todayTextButtonWidth + dropdownIconMargin;
                                }
                            }
                        }
                    }

                    //// If the allowedView is DividerView then we need to add extra width to it .
                    if (iconView.Icon == SfIcon.DividerView)
                    {
                        // The divider's arranged width is its measured label plus 20. Left to
                        // right, it advances by that width plus the 6 gap.
                        var dividerWidth = GetDividerWidth();
                        child.Arrange(new Rect(x, 0, size.Width + dividerWidth, bounds.Height));

                        if (!isRTL)
                        {
                            x += size.Width + dividerWidth + dropdownIconMargin;
                        }
                    }

                    //// For the text buttons we need to add extra width for tap gesture.
                    else if (iconView.Icon != SfIcon.MoreIconViewHorizontal && iconView.Icon != SfIcon.CalendarToday)
                    {
                        // Text buttons are arranged at label width plus 40, the same width
                        // LayoutMeasure gives them, and advance with a 6 gap left to right.
                        child.Arrange(new Rect(x, 0, size.Width + todayTextButtonWidth, bounds.Height));

                        if (!isRTL)
                        {
                            x += size.Width + todayTextButtonWidth + dropdownIconMargin;
                        }
                    }

                    //// For remaining icons
                    else
                    {
                        // Icon-only buttons (Today icon and more icon) in right-to-left layouts
                        // are placed from fixed anchors rather than from the running x.
                        if (isRTL)
                        {
                            /*
                            * For RTL layout:
                            * The today icon button is aligned from the end of the total width,
                            * while the more icon button is arranged at the start.
                            * Both are offset by the view margin.
                            */
                            if (iconView.Icon == SfIcon.CalendarToday && this.headerInfo.ShowTodayButton)
                            {
                                // With the Today button shown, the Today icon sits one icon width
                                // (35) short of the total width, and then moves 10 further by the
                                // margin below.
                                x = GetTotalWidth(bounds) - maximumIconWidth;
                                if (this.moreIconButton != null && this.moreIconButton.IsVisible)
                                {
                                    x += space;
                                }
                            }
                            else
                            {
                                // The more icon, or a Today icon without ShowTodayButton, is
                                // anchored at the start and lands at 10 after the margin.
                                x = 0;
                            }
                            x += viewMoreIconMargin;
                        }
                        if(iconView.Icon == SfIcon.MoreIconViewHorizontal && !isRTL && this.todayIconButton != null && this.todayIconButton.IsVisible)
                        {
                            x += space;
                        }
                        // Icons get a fixed 35 width. Left to right, they advance by exactly 35
                        // with no trailing gap.
                        child.Arrange(new Rect(x, 0, maximumIconWidth, bounds.Height));

                        if (!isRTL)
                        {
                            x += maximumIconWidth;
                        }
                    }
                }
            }

            // The full bounds are reported whatever the content width, so the header gives this
            // group all the space it was offered.
            return bounds.Size;
        }

        /// <summary>
        /// Measures the size of the element and its child controls within the header layout, considering width and height constraints.
        /// </summary>
        /// <param name="widthConstraint">The maximum width available for layout measurement.</param>
        /// <param name="heightConstraint">The maximum height available for layout measurement.</param>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints become 0, so the returned size is finite.
            // UpdateAllowedViewLayout then sees only the parent header's width, which usually
            // selects the compact set.
            var width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var height = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            // Visibility is settled before any child is measured, so the set measured here is the
            // same set that LayoutArrangeChildren places.
            this.UpdateAllowedViewLayout(width);
            foreach (var child in Children)
            {
                if (child is View view && !view.IsVisible)
                {
                    continue;
                }

                var iconView = GetIconView(child);
                if (iconView != null)
                {
                    var size = iconView.Text.Measure(12, this.headerInfo.HeaderView.TextStyle.FontAttributes, this.headerInfo.HeaderView.TextStyle.FontFamily);
                    if (iconView.Icon == SfIcon.ChevronDown)
                    {
                        size.Width += GetDropdownIconWidth();
                    }

                    //// If the allowedView is DividerView then we need to add extra width to it.
                    if (iconView.Icon == SfIcon.DividerView)
                    {
                        // The divider is measured at 26, its fixed 20 plus the 6 gap, regardless
                        // of its label.
                        child.Measure(GetDividerWidth() + 6, height);
                    }

                    //// For the text buttons we need to add extra width for tap gesture.
                    else if (iconView.Icon != SfIcon.MoreIconViewHorizontal && iconView.Icon != SfIcon.CalendarToday)
                    {
                        // Text buttons get label width plus 40, matching their arranged width.
                        child.Measure(size.Width + 40, height);
                    }

                    //// For remaining icons
                    else
                    {
                        // Icon-only buttons are measured at the fixed 35 used in arrange.
                        child.Measure(this.GetIconWidth(), height);
                    }
                }
            }

            // The constraint size is returned rather than the sum of the children, matching the
            // full bounds returned by arrange.
            return new Size(width, height);
        }

        /// <summary>
        /// Updates the text of the combo box based on the current view and resets its open state.
        /// </summary>
        internal void UpdateComboBox()
        {
            // Runs only in the wide layout, which CanEnableResponsiveUI detects from a hidden more
            // icon, and only when the combo box exists and is visible.
            if (!CanEnableResponsiveUI() ||
                this.comboBoxButton == null ||
                !this.comboBoxButton.Visibility)
            {
                return;
            }

            if (this.comboBoxButton.EffectsView.Content is SfIconView iconButton)
            {
                // Closing the open state set by OnComboBox_Clicked lets the chevron draw closed.
                // The label becomes the localized name of the view now current.
                iconButton.IsOpen = false;
                iconButton.Text = SfSchedulerResources.GetLocalizedString(this.headerInfo.View.ToString());

                //// UpdateText for accessibility
                iconButton.UpdateSemantics(text: iconButton.Text);
                // The new label can change width, so the layout is remeasured and the icon
                // redrawn.
                this.InvalidateMeasure();
                iconButton.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Updates the visual appearance of all interactive header elements to reflect selection and hover states based on the current view and responsiveness settings.
        /// </summary>
        internal void UpdateResponsiveView()
        {
            // Today icon and more icon keep the header's own text style. The text buttons get a
            // copy fixed at size 12, the size used to measure their labels.
            SchedulerTextStyle originalTextStyle = this.headerInfo.HeaderView.TextStyle;
            var monthContentStyle = new SchedulerTextStyle()
            {
                FontSize = 12,
                TextColor = this.headerInfo.HeaderView.TextStyle.TextColor,
                FontAttributes = this.headerInfo.HeaderView.TextStyle.FontAttributes,
                FontFamily = this.headerInfo.HeaderView.TextStyle.FontFamily,
                FontAutoScalingEnabled = this.headerInfo.HeaderView.TextStyle.FontAutoScalingEnabled,
            };

            foreach (var child in Children)
            {
                if (child is not SfIconButton button)
                {
                    continue;
                }

                if (button.EffectsView.Content is not SfIconView iconView)
                {
                    continue;
                }

                // A button counts as selected when its label equals the localized name of the
                // current view. For the combo box, UpdateComboBox and UpdateAllowedViewLayout keep
                // this true.
                if (iconView.Text == SfSchedulerResources.GetLocalizedString(this.headerInfo.View.ToString()))
                {
                    iconView.IsSelected = true;
                }
                else
                {
                    iconView.IsSelected = false;
                }

                SchedulerViewHelper.EnableLiquidGlassEffect(this.headerInfo);

                // Because this local flag is false, each choice below takes its second branch. The
                // highlight text uses TodayTextStyle's color, the highlight uses
                // TodayHighlightBrush and the border uses CellBorderBrush. The hover background is
                // HoverHeaderAllowedViewButtonBackground, or black when that is null.
                bool isLiquidGlassEnabled = false;
                iconView.HighlightTextColor = isLiquidGlassEnabled ? SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush) : SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayTextStyle.TextColor);
                iconView.HighlightColor = isLiquidGlassEnabled ? Colors.Transparent : SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush);
                iconView.BorderColor = isLiquidGlassEnabled ? null : SchedulerViewHelper.BrushToColorConverter(this.headerInfo.CellBorderBrush);
                button.EffectsView.HighlightBackground = isLiquidGlassEnabled ? Brush.Transparent : this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground != null ? this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground : new SolidColorBrush(Microsoft.Maui.Graphics.Colors.Black);

                // Icon-only buttons use the original style, so icon size follows the header font
                // size. Every other button uses the 12-point copy.
                if (button == this.todayIconButton || button == this.moreIconButton)
                {
                    button.UpdateStyle(originalTextStyle);
                }
                else
                {
                    button.UpdateStyle(monthContentStyle);
                }
            }
        }

        /// <summary>
        /// Removes the Today icon and text buttons from the Children using child.Remove,ensuring that any platform resources associated with the buttons are properly disconnected.
        /// </summary>
        internal void RemoveTodayIconButton()
        {
            // The Today icon is removed from Children first. Its handler is disconnected only when
            // a platform view exists.
            if (this.todayIconButton != null)
            {
                this.Remove(this.todayIconButton);

                if (this.todayIconButton.Handler != null && this.todayIconButton.Handler.PlatformView != null)
                {
                    this.todayIconButton.Handler.DisconnectHandler();
                }

                // Clearing the field matters because UpdateTodayButton rebuilds the Today buttons
                // only when one of these fields is null.
                this.todayIconButton = null;
            }

            if (this.todayTextButton != null)
            {
                this.Remove(this.todayTextButton);

                if (this.todayTextButton.Handler != null && this.todayTextButton.Handler.PlatformView != null)
                {
                    this.todayTextButton.Handler.DisconnectHandler();
                }

                this.todayTextButton = null;
            }

            // The divider is removed and cleared too, so a later UpdateTodayButton inserts a fresh
            // one at index 1 instead of adding a second.
            if (this.dividerView != null)
            {
                this.Remove(this.dividerView);
                this.dividerView = null;
            }
        }

        /// <summary>
        /// Updates the background color of the dropdown icon button when it is pressed,
        /// providing visual feedback for user interaction.
        /// </summary>
        internal void UpdateDropDownButtonBackground(Color pressedColor)
        {
            // This does nothing when no more icon was created, which happens when there are no
            // allowed views or ShowAllowedViews is false.
            if (this.moreIconButton != null)
            {
                this.moreIconButton.BackgroundColor = pressedColor;
            }
        }

        internal void UpdateStyle()
        {
            // These two icons are given the header style, and then UpdateResponsiveView restyles
            // every button again, including these, along with their colors and selection.
            this.todayIconButton?.UpdateStyle(this.headerInfo.HeaderView.TextStyle);
            this.moreIconButton?.UpdateStyle(this.headerInfo.HeaderView.TextStyle);
            this.UpdateResponsiveView();
        }

        /// <summary>
        /// Updates the allowed views in the scheduler by clearing existing views, reinitializing the allowed view buttons based on the current view settings, and invalidating the layout to reflect the changes.
        /// </summary>
        internal void UpdateAllowedViews()
        {
            // Children must be cleared first because the Add methods insert at fixed positions
            // (index 0, index 1, and before the last child). Leftover children would shift every
            // later position.
            this.Children.Clear();
            this.AddAllowedViewsButton();
            // Invalidation makes the next measure pass run UpdateAllowedViewLayout, which decides
            // what the new, hidden controls show.
            SchedulerViewHelper.InvalidateMeasure(this);
        }

        /// <summary>
        /// Updates the today buttons by adding them back to the layout if they are currently null.
        /// </summary>
        internal void UpdateTodayButton()
        {
            //// Update the childs for the Today textand iconbuttons if it is null.
            if (this.todayIconButton == null || this.todayTextButton == null)
            {
                // Both Today buttons and the divider are rebuilt whenever either Today button is
                // missing, for example after RemoveTodayIconButton. AddTodayTextButton and
                // AddTodayIconButton add nothing while ShowTodayButton is false.
                var borderColor = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.CellBorderBrush);
                var hoverBackground = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush);

                // The text button must go in first, at index 0, so the divider can take index 1
                // and the icon button can go in before the last child.
                this.AddTodayTextButton(borderColor, hoverBackground);

                // This divider check looks only at the allowed view count, not at
                // ShowAllowedViews. The divider starts hidden and is shown by ShowDividerView in
                // the wide layout.
                if (SchedulerViewHelper.GetAllowedViewCollection(this.headerInfo.AllowedViews).Count > 0)
                {
                    this.AddDividerView(borderColor, hoverBackground);
                }

                this.AddTodayIconButton(borderColor, hoverBackground);
            }
        }

        /// <summary>
        /// Sets the layout and child buttons interaction to true or false.
        /// Its used to disable allowed view buttons during edit or delete action.
        /// </summary>
        /// <param name="isEnabled">A true or false value , which determine the interaction of allowed view buttons.</param>
        internal void UpdateAllowedViewLayoutInteraction(bool isEnabled)
        {
            //// Since the header is shared for calendar page also, We should disable the layout click when schedule views are invoked.
            this.IsEnabled = !isEnabled;

            // Passing true disables the layout and each SfIconButton, and passing false enables
            // them again. The divider is not a button and is covered only through the layout's own
            // IsEnabled.
            foreach (var child in Children)
            {
                if (child is SfIconButton iconButton)
                {
                    iconButton.IsEnabled = !isEnabled;
                }
            }
        }

        /// <summary>
        /// Creates a layout manager for arranging and measuring child controls within the HeaderAllowedViews Children.
        /// </summary>
        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        /// <summary>
        /// Adds the header buttons: the Today text button, the divider, the combo box that holds the allowed views,
        /// the Today icon button and the more icon button.
        /// The Today buttons are added when the today button is shown and the others are added based on the allowed view collection.
        /// </summary>
        private void AddAllowedViewsButton()
        {
            // One border color and one hover color are computed here and shared by every control
            // built below.
            var borderColor = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.CellBorderBrush);
            var hoverBackground = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush);

            //// Today Text Button
            this.AddTodayTextButton(borderColor, hoverBackground);

            // The divider, combo box and more icon are built only when at least one allowed view
            // exists and ShowAllowedViews is true.
            List<SchedulerViews> listOfAllowedViews = SchedulerViewHelper.GetAllowedViewCollection(this.headerInfo.AllowedViews);
            if (listOfAllowedViews.Count > 0 && this.headerInfo.ShowAllowedViews)
            {
                //// Divider Icon
                if (this.headerInfo.ShowTodayButton)
                {
                    // The divider is added only alongside the Today text button, and goes at index
                    // 1 right after it.
                    this.AddDividerView(borderColor, hoverBackground);
                }

                // The combo box label and its accessible text both start as the localized name of
                // the current view.
                string text = SfSchedulerResources.GetLocalizedString(this.headerInfo.View.ToString());
                var iconOptions = new SchedulerTextStyle()
                {
                    FontSize = 12,
                    TextColor = this.headerInfo.HeaderView.TextStyle.TextColor,
                    FontAttributes = this.headerInfo.HeaderView.TextStyle.FontAttributes,
                    FontFamily = this.headerInfo.HeaderView.TextStyle.FontFamily,
                    FontAutoScalingEnabled = this.headerInfo.HeaderView.TextStyle.FontAutoScalingEnabled,
                };

                //// Semantic 
                var semanticsNode = new SemanticsNode
                {
                    Id = 0,
                    //// Use the Tooltip as Text to override the actual view.Text to get the clicked view's description to update the text as per content.
                    Text = text,
                    IsTouchEnabled = true,
                    OnClick = this.OnComboBoxSemanticsNodeClick,
                };

                //// ComboBox
                var comboBoxIconView = new SfIconView(SfIcon.ChevronDown, iconOptions, text, borderColor, hoverBackground, true, semanticsNode: semanticsNode);
                // The result picks a transparent hover background. Otherwise the header's hover
                // brush is used, or black when that is null.
                var liquidGlassEffect = SchedulerViewHelper.EnableLiquidGlassEffect(this.headerInfo);
                this.comboBoxButton = new SfIconButton(comboBoxIconView, true, true, true);
                this.comboBoxButton.EffectsView.HighlightBackground = liquidGlassEffect ? Brush.Transparent : this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground != null ? this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground : new SolidColorBrush(Microsoft.Maui.Graphics.Colors.Black);
                // The combo box is appended hidden. UpdateAllowedViewLayout shows it only in the
                // wide layout.
                this.comboBoxButton.Visibility = false;
                this.comboBoxButton.Clicked = this.OnComboBox_Clicked;
                this.Add(this.comboBoxButton);
            }
            // The Today icon is inserted before the last child, which is the combo box at this
            // point. With every option on, the order becomes Today text, divider, Today icon,
            // combo box, more icon. With no allowed views it is Today icon, Today text.
            this.AddTodayIconButton(borderColor, hoverBackground);
            this.AddMoreIconButton(borderColor, hoverBackground);
        }

        /// <summary>
        /// Handles the click event of the Today semantics node, triggering the today button action.
        /// </summary>
        /// <param name="node">The semantics node associated with the Today action.</param>
        private void OnTodaySemanticsNodeClick(SemanticsNode node)
        {
            // An empty string is passed because OnTodayButton_Clicked ignores its text, so the
            // accessibility node acts exactly like a tap.
            this.OnTodayButton_Clicked(string.Empty);
        }

        /// <summary>
        /// Handles the combobox semantics node click event, triggering the combo box click action.
        /// </summary>
        /// <param name="node">The semantics node associated with the combo box click event.</param>
        private void OnComboBoxSemanticsNodeClick(SemanticsNode node)
        {
            // An empty string is passed because OnComboBox_Clicked ignores its text, so the
            // accessibility path behaves like a tap.
            this.OnComboBox_Clicked(string.Empty);
        }

        /// <summary>
        /// Handles the today button click by moving the scheduler to today's date.
        /// </summary>
        /// <param name="iconText">The iconText represents an icon in a tap gesture event.</param>
        private void OnTodayButton_Clicked(string iconText)
        {
            // Both Today buttons route here through their Clicked handlers and their shared
            // semantics node.
            this.headerInfo.MoveToToday();
        }

        /// <summary>
        /// Handles the ComboBox click event by opening allowed views and toggling the ChevronDown icon state.
        /// </summary>
        /// <param name="iconText">The icon text of the ComboBox that was clicked.</param>
        private void OnComboBox_Clicked(string iconText)
        {
            // After the header opens the list, the combo box is marked open so its chevron draws
            // in the open state. UpdateComboBox later sets IsOpen back to false.
            this.headerInfo.OpenAllowedViews();

            //// State Update , iconview will update itself next time it is invoked.
            if (this.comboBoxButton?.EffectsView.Content is SfIconView iconView)
            {
                iconView.IsOpen = true;
                iconView.InvalidateDrawable();
            }
        }

        #region MoreIconButton 

        /// <summary>
        /// Handles the click event of the dropdown icon in the semantics node by invoking the dropdown item selection action.
        /// </summary>
        /// <param name="node">The semantics node associated with the dropdown icon click event.</param>
        private void OnDropDownIconSemanticsClick(SemanticsNode node)
        {
            // An empty string is passed because OnDropDownItemSelected ignores its text.
            this.OnDropDownItemSelected(string.Empty);
        }

        /// <summary>
        /// Handles the dropdown item selection by opening the allowed views and updating the pressed background of the more icon button.
        /// </summary>
        /// <param name="iconText">Icon text of the selected dropdown item</param>
        private void OnDropDownItemSelected(string iconText)
        {
            // The list is opened first. The more icon is then given a pressed background, either
            // the header's PressedAllowedViewMoreIconButtonBackground or black at 0.12 alpha,
            // which stays until UpdateDropDownButtonBackground sets another color.
            this.headerInfo.OpenAllowedViews();

            ////For pressed state.
            if (this.moreIconButton != null)
            {
                this.moreIconButton.BackgroundColor = this.headerInfo.HeaderView.PressedAllowedViewMoreIconButtonBackground != null ? this.headerInfo.HeaderView.PressedAllowedViewMoreIconButtonBackground : Microsoft.Maui.Graphics.Colors.Black.WithAlpha(0.12f);
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Check responsive ui is enabled bases on the view more icon button visibility.
        /// </summary>
        private bool CanEnableResponsiveUI()
        {
            // A more icon that exists but is hidden means UpdateAllowedViewLayout chose the wide
            // layout. A missing more icon gives false.
            if (this.moreIconButton != null && !this.moreIconButton.Visibility)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Show /hide divider view bases on the view more button visiblity.
        /// </summary>
        /// <param name="showDividerView"></param>
        private void ShowDividerView(bool showDividerView)
        {
            // The divider's visibility changes only while the Today button is shown, because the
            // divider belongs next to the Today text button.
            if (this.dividerView != null && this.headerInfo.ShowTodayButton)
            {
                this.dividerView.Visibility = showDividerView;
            }
        }

        /// <summary>
        ///  Add the Today icon button based on the ShowTodayButton is true.
        /// </summary>
        /// <param name="borderColor">border color.</param>
        /// <param name="hoverBackground">Background the color.</param>
        private void AddTodayIconButton(Microsoft.Maui.Graphics.Color borderColor, Microsoft.Maui.Graphics.Color hoverBackground)
        {
            //// TodayIconButton
            if (this.headerInfo.ShowTodayButton)
            {
                // With Children holding Today text, divider and combo box, Count - 1 is 2, so the
                // icon lands before the combo box. It is created hidden.
                this.todayIconButton = this.GetTodayButton(SfIcon.CalendarToday, string.Empty, borderColor, hoverBackground);
                this.Children.Insert(this.Children.Count - 1, this.todayIconButton);
            }
        }

        /// <summary>
        /// Add today text button.
        /// </summary>
        /// <param name="borderColor">border color.</param>
        /// <param name="hoverBackground">hover background.</param>
        private void AddTodayTextButton(Microsoft.Maui.Graphics.Color borderColor, Microsoft.Maui.Graphics.Color hoverBackground)
        {
            //// TodayTextButton
            if (this.headerInfo.ShowTodayButton)
            {
                // The Today text button always goes to index 0, which GetNextFocusableButton and
                // UpdateIconViewText rely on.
                this.todayTextButton = this.GetTodayButton(SfIcon.Today, SfSchedulerResources.GetLocalizedString("Today"), borderColor, hoverBackground);
                this.Children.Insert(0, this.todayTextButton);
            }
        }

        private void AddDividerView(Microsoft.Maui.Graphics.Color borderColor, Microsoft.Maui.Graphics.Color hoverBackground)
        {
            //// Divider Icon
            this.dividerView = new SfIconView(SfIcon.DividerView, this.headerInfo.HeaderView.TextStyle, string.Empty, borderColor, hoverBackground);
            // The divider starts hidden and sits at index 1, directly after the Today text button.
            this.dividerView.Visibility = false;
            this.Children.Insert(1, this.dividerView);
        }

        /// <summary>
        ///  Get the icon width.
        /// </summary>
        /// <returns>The icon width.</returns>
        private double GetIconWidth()
        {
            // This fixed 35 is shared by measure, arrange and GetTotalWidth for icon-only buttons.
            return 35;
        }

        /// <summary>
        /// Get the divider width.
        /// </summary> 
        /// <returns>The divider width.</returns>
        private double GetDividerWidth()
        {
            // This 20 is added to the divider's arranged width and counted, with a 6 gap, in its
            // measured and total width.
            return 20;
        }

        /// <summary>
        ///  Get the drop down icon width.
        /// </summary>
        /// <returns>The drop down icon width.</returns>
        private double GetDropdownIconWidth()
        {
            // This 20 is added to the combo box's label width for the chevron in every pass.
            return 20;
        }

        /// <summary>
        /// Get today iconic button
        /// </summary>
        /// <param name="icon">iconType</param>
        /// <param name="originalText">localized text.</param>
        /// <param name="borderColor">highlight color.</param>
        /// <param name="background">background color.</param>
        /// <returns></returns>
        private SfIconButton GetTodayButton(SfIcon icon, string originalText, Microsoft.Maui.Graphics.Color borderColor, Microsoft.Maui.Graphics.Color background)
        {
            // The text variant gets a 12-point copy of the header style. The CalendarToday icon
            // variant uses the header style object directly.
            var textStyle = icon != SfIcon.CalendarToday ? new SchedulerTextStyle
            {
                FontSize = 12,
                TextColor = this.headerInfo.HeaderView.TextStyle.TextColor,
                FontAttributes = this.headerInfo.HeaderView.TextStyle.FontAttributes,
                FontFamily = this.headerInfo.HeaderView.TextStyle.FontFamily,
                FontAutoScalingEnabled = this.headerInfo.HeaderView.TextStyle.FontAutoScalingEnabled,
            } : this.headerInfo.HeaderView.TextStyle;

            // Both Today buttons share the localized "Today" accessible text and the same click
            // route, so assistive tools treat them alike.
            var semanticsNode = new SemanticsNode
            {
                Id = 0,
                Text = SfSchedulerResources.GetLocalizedString("Today"),
                IsTouchEnabled = true,
                OnClick = this.OnTodaySemanticsNodeClick,
            };
            var iconView = new SfIconView(icon, textStyle, originalText, borderColor, background, semanticsNode: semanticsNode);
            var liquidGlassEffect = SchedulerViewHelper.EnableLiquidGlassEffect(this.headerInfo);
            // The button starts hidden and calls OnTodayButton_Clicked when tapped.
            // UpdateAllowedViewLayout later decides whether it shows.
            var iconButton = new SfIconButton(iconView, true, true, true);
            iconButton.EffectsView.HighlightBackground = liquidGlassEffect ? Brush.Transparent : this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground != null ? this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground : new SolidColorBrush(Microsoft.Maui.Graphics.Colors.Black);
            iconButton.Visibility = false;
            iconButton.Clicked = this.OnTodayButton_Clicked;
            return iconButton;
        }

        /// <summary>
        /// Retrives the Icon view.
        /// </summary>
        /// <param name="child"></param>
        /// <returns>SfIconView</returns>
        private SfIconView? GetIconView(IView child)
        {
            // A button yields the SfIconView inside its effects view. A bare SfIconView, such as
            // the divider, is returned as is. Any other child gives null and is skipped by every
            // layout pass.
            if (child is SfIconButton bt && bt.EffectsView.Content is SfIconView treeViewIcon)
            {
                return treeViewIcon;
            }
            else if (child is SfIconView icon)
            {
                return icon as SfIconView;
            }

            return null;
        }
        /// <summary>
        /// Initialize more icon button if the AllowedViews are available
        /// </summary>
        /// <param name="borderColor">The highlight color</param>
        /// <param name="background">The background color</param>
        private void AddMoreIconButton(Microsoft.Maui.Graphics.Color borderColor, Microsoft.Maui.Graphics.Color background)
        {
            List<SchedulerViews> listOfAllowedViews = SchedulerViewHelper.GetAllowedViewCollection(this.headerInfo.AllowedViews);
            // This uses the same condition as the combo box, so the more icon and the combo box
            // always exist together.
            if (listOfAllowedViews.Count > 0 && this.headerInfo.ShowAllowedViews)
            {
                //// Semantic 
                var semanticsNode = new SemanticsNode
                {
                    Id = 0,
                    //// Use the Tooltip as Text to override the actual view.Text to get the clicked view's description to update the text as per content.
                    Text = SfSchedulerResources.GetLocalizedString("AllowedViews"),
                    IsTouchEnabled = true,
                    OnClick = this.OnDropDownIconSemanticsClick,
                };

                var dropdownIconView = new SfIconView(SfIcon.MoreIconViewHorizontal, this.headerInfo.HeaderView.TextStyle, string.Empty, borderColor, background, semanticsNode: semanticsNode);
                var liquidGlassEffect = SchedulerViewHelper.EnableLiquidGlassEffect(this.headerInfo);

                this.moreIconButton = new SfIconButton(dropdownIconView, true, true, true);
                // The automation id and semantic description are both the header's AutomationId
                // with "_MoreIconButton" appended.
                this.moreIconButton.AutomationId = this.headerInfo.AutomationId + "_MoreIconButton";
                SemanticProperties.SetDescription(this.moreIconButton, this.headerInfo.AutomationId + "_MoreIconButton");
                this.moreIconButton.EffectsView.HighlightBackground = liquidGlassEffect ? Brush.Transparent : this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground != null ? this.headerInfo.HeaderView.HoverHeaderAllowedViewButtonBackground : new SolidColorBrush(Microsoft.Maui.Graphics.Colors.Black);
                // The more icon is appended last, so it always ends the child list. It is then
                // hidden, and its tap opens the allowed views with a pressed background.
                this.Add(this.moreIconButton);
                this.moreIconButton.Visibility = false;
                this.moreIconButton.Clicked = this.OnDropDownItemSelected;
            }
        }

        /// <summary>
        /// Calculates the total width required by all child controls within the header layout, given a rectangular bounds.
        /// </summary>
        private double GetTotalWidth(Rect bounds)
        {
            // This sums the width LayoutArrangeChildren advances through for the visible children.
            // In the compact layout it is the Today icon plus the more icon, 35 + 35 = 70.
            double x = 0;

            var maximumIconWidth = GetIconWidth();
            var maxChevronIconWidth = GetDropdownIconWidth();
            var dropdownIconMargin = 6;

            foreach (var child in Children)
            {
                // The same IsVisible skip as in arrange keeps this total aligned with the
                // positions it anchors.
                if (child is View view && !view.IsVisible)
                {
                    continue;
                }

                var iconView = GetIconView(child);
                if (iconView != null)
                {
                    var size = iconView.Text.Measure(12, this.headerInfo.HeaderView.TextStyle.FontAttributes, this.headerInfo.HeaderView.TextStyle.FontFamily);
                    if (iconView.Icon == SfIcon.ChevronDown)
                    {
                        size.Width += maxChevronIconWidth;
                    }

                    if (iconView.Icon == SfIcon.DividerView)
                    {
                        // The divider is counted as a fixed 26 here, whatever its label measures.
                        x += GetDividerWidth() + dropdownIconMargin;
                    }
                    else if (iconView.Icon != SfIcon.MoreIconViewHorizontal && iconView.Icon != SfIcon.CalendarToday)
                    {
                        // A text button counts its label, the 40 tap padding and the 6 gap. For
                        // example, a combo label of 50 plus the 20 chevron gives 116.
                        x += size.Width + 40 + dropdownIconMargin;
                    }
                    else
                    {
                        // An icon-only button counts 35 with no gap.
                        x += maximumIconWidth;
                    }
                }
            }

            return x;
        }

        /// <summary>
        /// Update the allowedView layout according to the width
        /// </summary>
        /// <param name="width">The width</param>
        private void UpdateAllowedViewLayout(double width)
        {
            // Visibility changes only when the parent is a HeaderLayout. Otherwise every control
            // keeps the hidden state it was created with.
            HeaderLayout? parentLayout = this.Parent as HeaderLayout;

            if (parentLayout != null)
            {
                var actualWidth = 0.0;
                int minWidth = 600;

                // The decision uses this group's width plus the parent's GetHeaderLayoutWidth. A
                // width of 250 plus 300 is 550, below 600, so the compact set shows. A width of
                // 400 plus 300 is 700, so the wide set shows.
                actualWidth = width + parentLayout.GetHeaderLayoutWidth();

                if (actualWidth < minWidth)
                {
                    // In the compact layout only the more icon and the Today icon stay visible,
                    // and every other icon button is hidden.
                    foreach (var child in this.Children)
                    {
                        if (child is SfIconButton button)
                        {
                            if (button != this.moreIconButton && button != this.todayIconButton)
                            {
                                button.Visibility = false;
                            }
                            else
                            {
                                button.Visibility = true;
                            }
                        }
                    }

                    // The divider is hidden together with the Today text button it separates.
                    this.ShowDividerView(false);
                }
                else
                {
                    // In the wide layout the combo box label is refreshed to the current view, its
                    // clip is removed, and it is marked selected.
                    if (this.comboBoxButton != null)
                    {
                        if (this.comboBoxButton.EffectsView.Content is SfIconView view)
                        {
                            view.Text = SfSchedulerResources.GetLocalizedString(this.headerInfo.View.ToString());
                            this.comboBoxButton.EffectsView.Clip = null;
                            view.IsSelected = true;
                        }
                    }

                    foreach (var child in this.Children)
                    {
                        if (child is SfIconButton button)
                        {
                            if (button.EffectsView.Content is not SfIconView iconView)
                            {
                                continue;
                            }

                            // Labels are refreshed before visibility is set. Only the combo box
                            // (ChevronDown) and the Today text button (Today) are shown, and the
                            // icon-only buttons are hidden.
                            this.UpdateIconViewText(iconView, child);
                            if (iconView.Icon == SfIcon.ChevronDown || iconView.Icon == SfIcon.Today)
                            {
                                button.Visibility = true;
                            }
                            else
                            {
                                button.Visibility = false;
                            }
                        }
                    }

                    // The divider is shown only if the Today button is shown, as ShowDividerView
                    // enforces.
                    this.ShowDividerView(true);
                }
            }
        }

        /// <summary>
        ///  Update the icon text
        /// </summary>
        ///  <param name="iconView">The iconView.</param>
        /// <param name="child">The child.</param>
        private void UpdateIconViewText(SfIconView iconView, IView child)
        {
            // Icon-only buttons have empty labels and are left alone. The combo box's label is
            // managed by UpdateAllowedViewLayout and UpdateComboBox.
            if (string.IsNullOrEmpty(iconView.Text) || iconView.Icon == SfIcon.ChevronDown)
            {
                return;
            }
            else if (iconView.Icon == SfIcon.Today)
            {
                // The Today label is re-read from resources each time.
                iconView.Text = SfSchedulerResources.GetLocalizedString("Today");
            }
            else
            {
                // The child index is shifted past the two Today buttons when they are shown. A
                // child at index 3 with ShowTodayButton maps to allowed view 1, the second entry.
                int todayButtonCount = this.headerInfo.ShowTodayButton ? 2 : 0;
                int index = this.Children.IndexOf(child) - todayButtonCount;

                List<SchedulerViews> allowedViews = SchedulerViewHelper.GetAllowedViewCollection(this.headerInfo.AllowedViews);

                //// Update text only for header button
                if (index < allowedViews.Count)
                {
                    // The button's label and its accessible text both take the localized name of
                    // the mapped view.
                    iconView.Text = SfSchedulerResources.GetLocalizedString(allowedViews.ElementAt(index).ToString());

                    //// UpdateText for accessibility
                    iconView.UpdateSemantics(text: iconView.Text);                
                }
            }
        }
        #endregion

        #endregion
    }
}
