/*
 * Plain holders that describe a slide transition either as a direct TransitionInternal or as an
 * AlternateContent pair whose Choice and FallBack each wrap their own TransitionInternal. No code
 * here picks between the two shapes or keeps them in step. Every property just stores and returns
 * the assigned reference, null included.
 */
namespace Syncfusion.Presentation.SlideTransition.Internal
{
    /// <summary>
    /// Root holder whose two properties are independent, so a caller may fill AlternateContent,
    /// Transition, both or neither; readers must check each one for null.
    /// </summary>
    internal class InternalSlideTransition
    {
        #region fields
        #region Private

        private AlternateContent _alternateContent;
        private TransitionInternal _transition;

        #endregion
        #endregion
        #region properties
        internal AlternateContent AlternateContent
        {
            get
            {
                return _alternateContent;
            }
            set
            {
               _alternateContent = value;
            }
        }
        internal TransitionInternal Transition
        {
            get
            {
                return _transition;
            }
            set
            {
                _transition = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// Groups the two alternative transition branches. Choice and FallBack are separate objects, so
    /// their transitions are shared only if a caller assigns the same TransitionInternal instance
    /// to both.
    /// </summary>
    internal class AlternateContent
    {
        #region fields
        #region Private

        private Choice _choice;
        private FallBack _fallBack;

        #endregion
        #endregion
        #region properties
        internal Choice Choice
        {
            get
            {
                return _choice;
            }
            set
            {
                _choice = value;
            }
        }
        internal FallBack FallBack
        {
            get
            {
                return _fallBack;
            }
            set
            {
                _fallBack = value;
            }
        }
        #endregion
    }
    internal class Choice
    {
        #region fields
        #region Private

        private TransitionInternal _transition;
        #endregion
        #endregion
        #region properties
        internal TransitionInternal Transition
        {
            get
            {
                return _transition;
            }
            set
            {
               _transition = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// Same shape as Choice; nothing here ties its transition to the one held by Choice.
    /// </summary>
    internal class FallBack
    {
        #region fields
        #region Private

        private TransitionInternal _transition;

       #endregion
        #endregion
        #region properties
        internal TransitionInternal Transition
        {
            get
            {
                return _transition;
            }
            set
            {
                _transition = value;
            }
        }
        #endregion
    }
}
