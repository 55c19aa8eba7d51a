/*
 * Declares the text, font and matrix operations a concrete subclass must supply: measuring a
 * string under font settings, reading a font's ascent, descent and height, creating a font from a
 * name or a stream, and translating or multiplying matrices.
 */
using System.IO;
using Syncfusion.Drawing;
namespace Syncfusion.Presentation
{
    internal abstract class IPresentationHelper
    {
        #region Methods

        internal abstract SizeF MeasureString(Font font, string text, FontSettings fontSettings);

        internal abstract float GetAscent(Font font);

        internal abstract float GetDescent(Font font);

        internal abstract int GetFontHeight(Font font);

        internal abstract Font GetFont(string fontName, float size, FontStyle fontStyle);
        /// <summary>
        /// Font data is read from the given stream, and the caller also passes a name.
        /// </summary>
        internal abstract Font GetFont(Stream fontStream, string name, float size, FontStyle fontStyle);
        internal abstract void MatrixTranslate(Syncfusion.Drawing.Matrix matrix, float offsetX, float offsetY, Syncfusion.Drawing.MatrixOrder matrixOrder);

        internal abstract void MatrixMultiply(Syncfusion.Drawing.Matrix matrix, Syncfusion.Drawing.Matrix matrix2, Syncfusion.Drawing.MatrixOrder matrixOrder);

        #endregion

        #region Properties
        /// <summary>
        /// Each subclass decides how this flag is stored.
        /// </summary>
        internal abstract bool IsSubstituteFontEnabled { get; set; }
        #endregion

    }
}
