// Stand-in for CommunityToolkit.Maui's DockLayout: children dock to an edge in order, the last fills what is left.
using Microsoft.Maui.Layouts;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
	public enum DockPosition
	{
		None,
		Top,
		Bottom,
		Left,
		Right
	}
}

namespace CommunityToolkit.Maui.Layouts
{
	public class DockLayout : Layout
	{
		public static readonly BindableProperty DockPositionProperty =
			BindableProperty.CreateAttached("DockPosition", typeof(DockPosition), typeof(DockLayout), DockPosition.None,
				propertyChanged: (bindable, _, _) => ((bindable as Element)?.Parent as DockLayout)?.InvalidateMeasure());

		public static readonly BindableProperty SpacingProperty =
			BindableProperty.Create(nameof(Spacing), typeof(double), typeof(DockLayout), 0d,
				propertyChanged: (bindable, _, _) => ((DockLayout)bindable).InvalidateMeasure());

		public static DockPosition GetDockPosition(BindableObject view) => (DockPosition)view.GetValue(DockPositionProperty);

		public static void SetDockPosition(BindableObject view, DockPosition value) => view.SetValue(DockPositionProperty, value);

		/// <summary>
		/// One Spacing value is used on both axes here, where the toolkit's DockLayout has separate
		/// HorizontalSpacing and VerticalSpacing properties.
		/// </summary>
		public double Spacing
		{
			get => (double)GetValue(SpacingProperty);
			set => SetValue(SpacingProperty, value);
		}

		protected override ILayoutManager CreateLayoutManager() => new DockLayoutManager(this);

		private sealed class DockLayoutManager(DockLayout layout) : LayoutManager(layout)
		{
			public override Size Measure(double widthConstraint, double heightConstraint)
			{
				double width = 0, height = 0, usedWidth = 0, usedHeight = 0;
				foreach (var child in Visible())
				{
					var size = child.Measure(Math.Max(0, widthConstraint - usedWidth), Math.Max(0, heightConstraint - usedHeight));
					switch (Position(child))
					{
						case DockPosition.Top or DockPosition.Bottom:
							width = Math.Max(width, usedWidth + size.Width);
							usedHeight += size.Height + layout.Spacing;
							break;
						case DockPosition.Left or DockPosition.Right:
							height = Math.Max(height, usedHeight + size.Height);
							usedWidth += size.Width + layout.Spacing;
							break;
						default:
							width = Math.Max(width, usedWidth + size.Width);
							height = Math.Max(height, usedHeight + size.Height);
							break;
					}
				}
				return new Size(Math.Max(width, usedWidth) + layout.Padding.HorizontalThickness,
					Math.Max(height, usedHeight) + layout.Padding.VerticalThickness);
			}

			public override Size ArrangeChildren(Rect bounds)
			{
				var free = new Rect(bounds.X + layout.Padding.Left, bounds.Y + layout.Padding.Top,
					Math.Max(0, bounds.Width - layout.Padding.HorizontalThickness), Math.Max(0, bounds.Height - layout.Padding.VerticalThickness));
				var children = Visible().ToList();
				for (var i = 0; i < children.Count; i++)
				{
					var child = children[i];
					var size = child.DesiredSize;
					// The last visible child always fills what space is left, whatever its
					// DockPosition; the toolkit's DockLayout does this only while
					// ShouldExpandLastChild is true, which is its default.
					var position = i == children.Count - 1 ? DockPosition.None : Position(child);
					switch (position)
					{
						case DockPosition.Top:
							child.Arrange(new Rect(free.X, free.Y, free.Width, size.Height));
							free = new Rect(free.X, free.Y + size.Height + layout.Spacing, free.Width, Math.Max(0, free.Height - size.Height - layout.Spacing));
							break;
						case DockPosition.Bottom:
							child.Arrange(new Rect(free.X, free.Bottom - size.Height, free.Width, size.Height));
							free = new Rect(free.X, free.Y, free.Width, Math.Max(0, free.Height - size.Height - layout.Spacing));
							break;
						case DockPosition.Left:
							child.Arrange(new Rect(free.X, free.Y, size.Width, free.Height));
							free = new Rect(free.X + size.Width + layout.Spacing, free.Y, Math.Max(0, free.Width - size.Width - layout.Spacing), free.Height);
							break;
						case DockPosition.Right:
							child.Arrange(new Rect(free.Right - size.Width, free.Y, size.Width, free.Height));
							free = new Rect(free.X, free.Y, Math.Max(0, free.Width - size.Width - layout.Spacing), free.Height);
							break;
						default:
							child.Arrange(free);
							break;
					}
				}
				return bounds.Size;
			}

			private IEnumerable<IView> Visible() => layout.Where(child => child.Visibility != Visibility.Collapsed);

			private static DockPosition Position(IView child) => child is BindableObject bindable ? GetDockPosition(bindable) : DockPosition.None;
		}
	}
}
