/*
 * Carries the event data for the end of an ink session: the ink annotations not yet confirmed and
 * a page number that an annotation export should skip.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Maui.PdfViewer
{
    internal class InkSessionEndedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the PageNumberToSkip during export annnotation.
        /// </summary>
        internal int PageNumberToSkip { get; set; }

        /// <summary>
        /// Gets or sets unconfirmed inks during ink session
        /// </summary>
        internal System.Collections.Generic.List<InkAnnotation> UnconfirmedInks { get; set; }

        /// <summary>
        /// Keeps a reference to the list that was passed in, without copying it.
        /// </summary>
        public InkSessionEndedEventArgs(List<InkAnnotation> e, int i)
        {
            UnconfirmedInks = e;
            PageNumberToSkip = i;
        }
    }
}
