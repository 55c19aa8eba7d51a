// Stand-in for Syncfusion.Maui.Core's SfView and DrawingOrder: a layout whose subclasses measure and
// arrange their children themselves and may draw on a canvas below or above them.
using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.Core
{
    /// <summary>
    /// Where an SfView draws relative to its children.
    /// </summary>
    public enum DrawingOrder
    {
        NoDraw,
        BelowContent,
        AboveContent,
    }

    /// <summary>
    /// A layout that measures and arranges its children through MeasureContent and ArrangeContent,
    /// and draws through OnDraw.
    /// </summary>
    public abstract class SfView : Layout, IDrawable
    {
        /// <summary>
        /// Gets or sets where the view draws relative to its children.
        /// </summary>
        public DrawingOrder DrawingOrder { get; set; } = DrawingOrder.NoDraw;

        /// <summary>
        /// Asks the platform view to draw again; OnDraw then runs with its canvas.
        /// </summary>
        public void InvalidateDrawable()
        {
            Handler?.Invoke(nameof(IGraphicsView.Invalidate));
        }

        void IDrawable.Draw(ICanvas canvas, RectF dirtyRect)
        {
            if (DrawingOrder != DrawingOrder.NoDraw)
                OnDraw(canvas, dirtyRect);
        }

        /// <summary>
        /// Gets the nodes a screen reader reads for the drawn parts of the view at the size; none
        /// unless a subclass draws some.
        /// </summary>
        protected virtual List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            return new List<SemanticsNode>();
        }

        /// <summary>
        /// Draws the view.
        /// </summary>
        protected virtual void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
        }

        /// <summary>
        /// Measures the children within the constraints and returns the size the view takes.
        /// </summary>
        protected virtual Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double width = 0, height = 0;
            foreach (var child in Children)
            {
                var size = child.Measure(widthConstraint, heightConstraint);
                width = Math.Max(width, size.Width);
                height = Math.Max(height, size.Height);
            }

            return new Size(double.IsFinite(widthConstraint) ? widthConstraint : width, double.IsFinite(heightConstraint) ? heightConstraint : height);
        }

        /// <summary>
        /// Arranges each child within the bounds, at its AbsoluteLayout bounds where it has them.
        /// </summary>
        protected virtual Size ArrangeContent(Rect bounds)
        {
            foreach (var child in Children)
            {
                var childBounds = child is BindableObject bindable && bindable.IsSet(AbsoluteLayout.LayoutBoundsProperty)
                    ? AbsoluteLayout.GetLayoutBounds(bindable)
                    : bounds;
                child.Arrange(childBounds);
            }

            return bounds.Size;
        }

        protected override ILayoutManager CreateLayoutManager()
        {
            return new SfViewLayoutManager(this);
        }

        sealed class SfViewLayoutManager : ILayoutManager
        {
            readonly SfView view;

            internal SfViewLayoutManager(SfView view)
            {
                this.view = view;
            }

            public Size Measure(double widthConstraint, double heightConstraint)
            {
                return view.MeasureContent(widthConstraint, heightConstraint);
            }

            public Size ArrangeChildren(Rect bounds)
            {
                return view.ArrangeContent(bounds);
            }
        }
    }
}
