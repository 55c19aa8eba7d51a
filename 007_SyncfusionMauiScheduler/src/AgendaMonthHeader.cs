/*
 * Paints one agenda month header row and exposes it to accessibility. OnDraw fills the dirty area
 * with the month header background, then draws Date, formatted with the month header DateFormat
 * and the UI culture for the calendar type, beside a column as wide as the day header. In RTL
 * layout that column is on the right. MeasureContent takes the offered width and the month header
 * height. GetSemanticsNodesCore returns one touchable node covering the whole view and reuses it
 * while the size is unchanged. A tap on that node goes to the callback given to the constructor,
 * together with this view.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    internal class AgendaMonthHeader : SfView
    {
        #region Constructor

        internal AgendaMonthHeader(IAgendaViewInfo agendaViewInfo, DateTime date, Action<SemanticsNode, View?> onSemanticsNodeClick)
        {
            this.agendaViewInfo = agendaViewInfo;
            Date = date;
            this.onSemanticsNodeClick = onSemanticsNodeClick;
            DrawingOrder = DrawingOrder.AboveContent;
        }

        #endregion

        #region Internal Field        

        internal DateTime Date;

        #endregion

        #region Private fields

        private IAgendaViewInfo agendaViewInfo;

        private List<SemanticsNode>? semanticsNodes;
        private Size semanticsSize = Size.Zero;

        private Action<SemanticsNode, View?> onSemanticsNodeClick;

        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected override List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            var size = new Size(width, height);

            // The cached list is rebuilt only when none exists yet or the requested size differs,
            // so a change of Date or format alone keeps the old node text.
            if (!(semanticsNodes is null || semanticsSize != size))
            {
                return semanticsNodes;
            }

            semanticsSize = size;

            semanticsNodes = new List<SemanticsNode>();

            // The same culture lookup is used in OnDraw, so the spoken text matches the drawn
            // label.
            var cultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(agendaViewInfo.CalendarType);
            var node = new SemanticsNode()
            {
                Id = 0,
                Bounds = new Rect(0, 0, width, height),
                Text = Date.ToString(agendaViewInfo.AgendaView.MonthHeaderSettings.DateFormat, cultureInfo),
                IsTouchEnabled = true,
                OnClick = OnSemanticsNodeClick,
            };
            semanticsNodes.Add(node);

            return semanticsNodes;
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(agendaViewInfo.AgendaView.MonthHeaderSettings.Background);
            canvas.FillRectangle(dirtyRect);
            double dayHeaderWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(agendaViewInfo.AgendaView.DayHeaderSettings.Width);

            var cultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(agendaViewInfo.CalendarType);
            if (agendaViewInfo.IsRTLLayout)
            {
                // The label starts a fifth of the way down; a 50-high row gives an indent of 10
                // and a label 40 high.
                float labelIndent = dirtyRect.Height / 5;
                // The label begins 5 from the left and ends 5 short of the day header column on
                // the right: width 400 with a day header of 60 gives x from 5 to 335.
                RectF labelBounds = new RectF(5, labelIndent, (float)(dirtyRect.Width - dayHeaderWidth - 10), dirtyRect.Height - labelIndent);
                SchedulerViewHelper.DrawText(canvas, Date.ToString(agendaViewInfo.AgendaView.MonthHeaderSettings.DateFormat, cultureInfo), agendaViewInfo.AgendaView.MonthHeaderSettings.TextStyle, labelBounds, HorizontalAlignment.Right, VerticalAlignment.Top);
            }
            else
            {
                float labelIndent = dirtyRect.Height / 5;
                // The label begins 5 past the day header column and keeps 5 from the right edge:
                // width 400 with a day header of 60 gives x from 65 to 395.
                RectF labelBounds = new RectF((float)(dayHeaderWidth + 5), labelIndent, (float)(dirtyRect.Width - dayHeaderWidth - 10), dirtyRect.Height - labelIndent);
                SchedulerViewHelper.DrawText(canvas, Date.ToString(agendaViewInfo.AgendaView.MonthHeaderSettings.DateFormat,cultureInfo), agendaViewInfo.AgendaView.MonthHeaderSettings.TextStyle, labelBounds, HorizontalAlignment.Left, VerticalAlignment.Top);
            }
        }

        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The width is taken from the constraint as given; only the height comes from the
            // settings.
            DesiredSize = new Size(widthConstraint, agendaViewInfo.AgendaView.MonthHeaderSettings.Height);
            return DesiredSize;
        }

        #endregion

        #region Private Methods

        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            // The view is passed along so the handler knows which header raised the click.
            onSemanticsNodeClick.Invoke(node, this);
        }

        #endregion
    }
}
