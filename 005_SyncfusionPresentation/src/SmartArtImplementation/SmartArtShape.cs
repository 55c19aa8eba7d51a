/*
 * Shape placed on its owning SmartArt's slide that keeps a back reference to that SmartArt.
 * `Close` releases the base shape first, then drops the reference.
 */
namespace Syncfusion.Presentation.SmartArtImplementation
{
	internal class SmartArtShape : Syncfusion.Presentation.Drawing.Shape, ISmartArtShape, IShape, ISlideItem
	{
		private SmartArt _parentSmartArt;

		internal SmartArt ParentSmartArt => _parentSmartArt;

		/// <summary>
		/// Uses `ShapeType.Drawing` by default; the second constructor lets callers choose the
		/// type.
		/// </summary>
		internal SmartArtShape(SmartArt parentSmartArt)
			: base(Syncfusion.Presentation.ShapeType.Drawing, parentSmartArt.BaseSlide)
		{
			_parentSmartArt = parentSmartArt;
		}

		internal SmartArtShape(SmartArt parentSmartArt, ShapeType shapeType)
			: base(shapeType, parentSmartArt.BaseSlide)
		{
			_parentSmartArt = parentSmartArt;
		}

		internal override void Close()
		{
			base.Close();
			_parentSmartArt = null;
		}
	}
}
