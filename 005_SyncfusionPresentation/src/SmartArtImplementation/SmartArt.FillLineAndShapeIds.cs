/*
 * Gives SmartArt shapes their default theme colours and resets their geometry and identity fields.
 * The fill and outline helper picks a scheme colour name for the outline (`text`) and one for the
 * fill (`text2`). It then builds one `ColorObject` for the fill and a new one for the line. Each
 * gets tint, shade or alpha transforms chosen by the parent layout's `SmartArtType`, the shape's
 * `AutoShapeType` and the `applyFontColorForText` flag. Every helper is static and changes only
 * the shape passed in.
 */
namespace Syncfusion.Presentation.SmartArtImplementation
{
	internal partial class SmartArt : Syncfusion.Presentation.Drawing.Shape, ISmartArt
	{
		/// <summary>
		/// Starts from outline "lt1" and fill "accent1", then swaps or adjusts them per layout and
		/// shape. When `hasFill` or `hasLineProperty` is false, that part is set to `FillType.None`
		/// and gets no colour.
		/// </summary>
		private static void SetShapeFillAndLineProperties(SmartArtShape shape, bool hasLineProperty, bool hasFill, bool applyFontColorForText)
		{
			ColorObject colorObject = new ColorObject(isOwner: true);
			string text = "lt1";
			string text2 = "accent1";
			// Line shapes, and the listed layout and shape pairs, get an accent-coloured outline
			// instead of the light one. The fill colour stays "accent1".
			if (shape.AutoShapeType == AutoShapeType.Line || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SegmentedProcess && shape.AutoShapeType == AutoShapeType.Rectangle || (!applyFontColorForText && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ChevronList && shape.AutoShapeType == AutoShapeType.Chevron) || (shape.AutoShapeType == AutoShapeType.RoundedRectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ProcessList) || (shape.AutoShapeType == AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AscendingPictureAccentprocess))
			{
				text = "accent1";
			}
			else if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalBoxList && shape.AutoShapeType == AutoShapeType.Rectangle)
			{
				// VerticalBoxList rectangles swap both colours, giving a light fill with an accent
				// outline.
				text = "accent1";
				text2 = "lt1";
			}
			// Transform amounts below are DrawingML percentages in thousandths of a percent, so
			// 40000 means 40%.
			if (hasFill)
			{
				shape.Fill.FillType = FillType.Solid;
				colorObject.SetColor(ColorType.SchemeColor, text2);
				// True whenever `applyFontColorForText` is set. Otherwise it is false for
				// HorizontalBulletList, PictureAccentList and the listed layout and shape pairs.
				// Those get the faded fill in the else branch. Shapes matching none of the inner
				// branches keep the plain scheme colour.
				if (applyFontColorForText || !(shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HorizontalBulletList) && !(shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureAccentList) && (shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.SegmentedProcess && shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.Balance || shape.AutoShapeType != AutoShapeType.Rectangle) && (shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.ChevronList || shape.AutoShapeType != AutoShapeType.Chevron) && ((shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.ProcessList && shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.Balance) || shape.AutoShapeType != AutoShapeType.RoundedRectangle) && (shape.ParentSmartArt.DataModel.SmartArtType != SmartArtType.Balance || shape.AutoShapeType != AutoShapeType.IsoscelesTriangle))
				{
					if (applyFontColorForText && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.TableList)
					{
						// TableList text shapes get the fill colour darkened by an 80% shade.
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Shade, 80000);
					}
					else if (applyFontColorForText && shape.AutoShapeType == AutoShapeType.RoundedRectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureAccentProcess || (shape.AutoShapeType == AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SnapshotPictureList) || (!applyFontColorForText && ((shape.AutoShapeType == AutoShapeType.Oval && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AscendingPictureAccentprocess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BubblePictureList)) || (shape.AutoShapeType == AutoShapeType.Rectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureBlocks || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureCaptionList || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.TitledPictureBlocks)))))
					{
						// Picture-style layouts listed here get a 50% tint of the fill colour. The
						// SnapshotPictureList rectangle case applies whatever the value of
						// `applyFontColorForText`.
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
					}
					else if (shape.AutoShapeType == AutoShapeType.RightArrow && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureAccentProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ProcessList) || (!applyFontColorForText && shape.AutoShapeType == AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalBendingProcess) || (shape.AutoShapeType == AutoShapeType.DownArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.Funnel))
					{
						// Arrows between steps, VerticalBendingProcess rectangles and the Funnel
						// down arrow get a 60% tint.
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 60000);
					}
					else if (applyFontColorForText && shape.AutoShapeType == AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.Funnel)
					{
						// Funnel ovals holding text get both a 50% tint and 40% alpha, so the
						// colour is lighter and partly transparent.
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 40000);
					}
					else if (applyFontColorForText && shape.AutoShapeType == AutoShapeType.RoundedRectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.LabeledHierarchy || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HorizontalLabeledHierarchy))
					{
						// Rounded rectangles in the two labeled-hierarchy layouts get a 40% tint
						// when used for text.
						colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
					}
				}
				else
				{
					// Faded fill of 90% alpha plus 40% tint. For example, a HorizontalBulletList
					// shape with `applyFontColorForText` false lands here.
					colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
					colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
				}
				((Syncfusion.Presentation.Drawing.SolidFill)shape.Fill.SolidFill).SetColorObject(colorObject);
			}
			else
			{
				shape.Fill.FillType = FillType.None;
			}
			// Setting `HasLineProperties` first makes the outline settings below apply to the
			// shape.
			if (hasLineProperty)
			{
				shape.HasLineProperties = hasLineProperty;
				shape.LineFormat.Fill.FillType = FillType.Solid;
				// A new colour object keeps the fill's transforms from carrying over to the
				// outline.
				colorObject = new ColorObject(isOwner: true);
				colorObject.SetColor(ColorType.SchemeColor, text);
				// Every call with `applyFontColorForText` false fades the outline. With it true,
				// only the SegmentedProcess, ChevronList and ProcessList pairs listed here fade.
				if (!applyFontColorForText || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SegmentedProcess && shape.AutoShapeType == AutoShapeType.Rectangle) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ChevronList && shape.AutoShapeType == AutoShapeType.Chevron) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ProcessList && shape.AutoShapeType == AutoShapeType.RoundedRectangle))
				{
					colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
					colorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
				}
				((Syncfusion.Presentation.Drawing.SolidFill)shape.LineFormat.Fill.SolidFill).SetColorObject(colorObject);
				((Syncfusion.Presentation.Drawing.LineFormat)shape.LineFormat).SetWidth(12700);
				// With the width of 12700 EMU set just above, which is 1 pt, the outline is a
				// solid 1 pt line with mitered corners.
				shape.LineFormat.DashStyle = LineDashStyle.Solid;
				shape.LineFormat.LineJoinType = LineJoinType.Miter;
			}
			else
			{
				// Without line properties the outline is hidden, not left at any inherited
				// setting.
				shape.LineFormat.Fill.FillType = FillType.None;
			}
		}

		/// <summary>
		/// Clearing `IsCustomGeometry` makes the shape use the preset geometry of `shapeType`.
		/// </summary>
		private static void SetShapeAutoShapeType(SmartArtShape shape, AutoShapeType shapeType)
		{
			shape.AutoShapeType = shapeType;
			shape.IsCustomGeometry = false;
		}

		/// <summary>
		/// Marks the shape as an auto shape and resets its id to 0 and its name to empty.
		/// </summary>
		private static void SetShapeNameTypeAndId(SmartArtShape shape)
		{
			shape.SetSlideItemType(SlideItemType.AutoShape);
			shape.ShapeId = 0;
			shape.ShapeName = "";
		}
	}
}
