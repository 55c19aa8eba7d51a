// Stand-in for SkiaSharp.Views.Maui.Controls' SKCanvasView: a view that paints on a real SKSurface of its own size when invalidated.
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace SkiaSharp.Views.Maui
{
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
		{
			Surface = surface;
			Info = info;
		}

		public SKSurface Surface { get; }
		public SKImageInfo Info { get; }
	}
}

namespace SkiaSharp.Views.Maui.Controls
{
	public class SKCanvasView : View
	{
		// One frame, as a phone's display refresh would pace repaints.
		private static readonly TimeSpan FrameTime = TimeSpan.FromMilliseconds(16);
		private bool _paintQueued;

		public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

		/// <summary>
		/// Asks for a repaint on the next frame. Several requests before that frame make one paint,
		/// and a view that is not on screen or has no size does not paint.
		/// </summary>
		public void InvalidateSurface()
		{
			if (_paintQueued || Dispatcher == null) return;
			_paintQueued = true;
			Dispatcher.DispatchDelayed(FrameTime, () =>
			{
				_paintQueued = false;
				Paint();
			});
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			InvalidateSurface();
		}

		private void Paint()
		{
			if (Window == null || Width <= 0 || Height <= 0) return;
			var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
			using var surface = SKSurface.Create(info);
			if (surface == null) return;
			OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
		}

		protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);
	}
}

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
	public static class AppHostBuilderExtensions
	{
		/// <summary>SKCanvasView paints without a platform handler, so there is nothing to register.</summary>
		public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
	}
}
