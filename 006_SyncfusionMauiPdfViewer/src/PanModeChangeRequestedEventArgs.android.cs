/*
 * Carries the data for a request to turn panning on or off. The pointer device type is stored in a
 * private field that only the write-only PointerType setter assigns.
 */
using System;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PanModeChangeRequestedEventArgs : System.EventArgs
    {
        private Syncfusion.Maui.Core.Internals.PointerDeviceType pointerType;

        internal bool EnablePan { get; set; }

        internal Syncfusion.Maui.Core.Internals.PointerDeviceType PointerType { set => pointerType = value; }

        public PanModeChangeRequestedEventArgs(bool e, Syncfusion.Maui.Core.Internals.PointerDeviceType i)
        {
            EnablePan = e;
            PointerType = i;
        }
    }
}
