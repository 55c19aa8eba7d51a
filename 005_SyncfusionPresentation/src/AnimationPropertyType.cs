/*
 * Public list of animatable properties. NotDefined is -1, so Color is 0 and each later member
 * counts up by one, ending with XShear at 50.
 */
namespace Syncfusion.Presentation
{
    public enum AnimationPropertyType
    {
        /// <summary>
        /// Inserting or reordering a member shifts the number of every later one; for example,
        /// Visibility is 45 only because 45 members sit from Color to TextFontUnderline.
        /// </summary>
        NotDefined = -1,
        Color,
        PptHeight,
        Opacity,
        Rotation,
        RotationPPT,
        ShapeStrokeColor,
        StrokeOn,
        ShapeFillType,
        ShapeFillBackColor,
        ShapeFillColor,
        ShapeFillColor2,
        ShapeFillOn,
        ShapeFillOpacity,
        ShapeLineColor,
        ShapeLineOn,
        ShapePictureBrightness,
        ShapePictureContrast,
        ShapePictureGamma,
        ShapePictureGrayscale,
        ShapeShadowColor,
        ShapeShadowOffsetX,
        ShapeShadowOffsetY,
        ShapeShadowOn,
        ShapeShadowOpacity,
        ShapeShadowType,
        TextBulletCharacter,
        TextBulletColor,
        TextBulletFontName,
        TextBulletNumber,
        TextBulletRelativeSize,
        TextBulletStyle,
        TextBulletType,
        TextFontBold,
        TextFontColor,
        TextFontEmboss,
        TextFontItalic,
        TextFontName,
        TextFontShadow,
        TextFontSize,
        TextFontStyle,
        TextFontWeight,
        TextFontStrikeThrough,
        TextFontSubscript,
        TextFontSuperscript,
        TextFontUnderline,
        Visibility,
        PptWidth,
        PptX,
        PptY,
        PptXPptY,
        XShear
    }    
}
