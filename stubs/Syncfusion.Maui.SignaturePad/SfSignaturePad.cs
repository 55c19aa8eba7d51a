// Stand-in for Syncfusion.Maui.SignaturePad's SfSignaturePad: records the strokes a finger (pointer) draws and saves them as an image.
using SkiaSharp;
using Syncfusion.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.SignaturePad")]

namespace Syncfusion.Maui.SignaturePad
{
	/// <summary>
	/// A press starts a stroke, moves extend it, and the release ends it and raises DrawCompleted.
	/// The strokes can be cleared or written out as a PNG or JPEG image of the pad's size.
	/// </summary>
	public class SfSignaturePad : View
	{
		// The pen: black, two units wide.
		private const float StrokeThickness = 2;

		private readonly List<List<Point>> _strokes = new();
		private List<Point> _current;

		public event EventHandler DrawCompleted;

		public SfSignaturePad()
		{
			var pointer = new PointerGestureRecognizer();
			pointer.PointerPressed += (_, e) =>
			{
				if (e.GetPosition(this) is not { } point) return;
				_current = new List<Point> { point };
				_strokes.Add(_current);
			};
			pointer.PointerMoved += (_, e) =>
			{
				if (_current != null && e.GetPosition(this) is { } point) _current.Add(point);
			};
			pointer.PointerReleased += (_, e) =>
			{
				if (_current == null) return;
				if (e.GetPosition(this) is { } point) _current.Add(point);
				_current = null;
				DrawCompleted?.Invoke(this, EventArgs.Empty);
			};
			GestureRecognizers.Add(pointer);
		}

		public void Clear()
		{
			_strokes.Clear();
			_current = null;
		}

		/// <summary>The strokes drawn on a transparent image of the pad's size, in the given format.</summary>
		public Task<Stream> GetStreamAsync(ImageFileFormat format)
		{
			var points = _strokes.SelectMany(s => s).ToList();
			var width = Math.Max(1, (int)Math.Ceiling(Width > 0 ? Width : points.Select(p => p.X).DefaultIfEmpty(0).Max() + StrokeThickness));
			var height = Math.Max(1, (int)Math.Ceiling(Height > 0 ? Height : points.Select(p => p.Y).DefaultIfEmpty(0).Max() + StrokeThickness));
			using var surface = SKSurface.Create(new SKImageInfo(width, height));
			var canvas = surface.Canvas;
			canvas.Clear(format == ImageFileFormat.Jpeg ? SKColors.White : SKColors.Transparent);
			using var paint = new SKPaint
			{
				Style = SKPaintStyle.Stroke,
				StrokeWidth = StrokeThickness,
				StrokeCap = SKStrokeCap.Round,
				StrokeJoin = SKStrokeJoin.Round,
				IsAntialias = true,
				Color = SKColors.Black,
			};
			foreach (var stroke in _strokes)
			{
				using var path = new SKPath();
				path.MoveTo((float)stroke[0].X, (float)stroke[0].Y);
				foreach (var point in stroke.Skip(1)) path.LineTo((float)point.X, (float)point.Y);
				if (stroke.Count == 1) canvas.DrawPoint((float)stroke[0].X, (float)stroke[0].Y, paint);
				else canvas.DrawPath(path, paint);
			}
			using var image = surface.Snapshot();
			var data = image.Encode(format == ImageFileFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 100);
			return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
		}
	}
}
