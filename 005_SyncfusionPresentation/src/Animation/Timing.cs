/*
 * Implements ITiming with duration, repeat-duration and trigger-delay fields that start as
 * float.NaN. NaN compares unequal to every value, so tests need float.IsNaN.
 */
using Syncfusion.CompoundFile.Presentation;
using Syncfusion.Presentation.SlideImplementation;

namespace Syncfusion.Presentation.Animation
{
    internal class Timing : ITiming
    {
        #region Fields

        private float duration = float.NaN;
        private float repeatDuration = float.NaN;
        private float triggerDelayTime = float.NaN;
        #endregion
        #region Constructors       
        public Timing()
        {

        }
        #endregion
    }
}
