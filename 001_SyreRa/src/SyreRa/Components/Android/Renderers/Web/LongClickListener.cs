/*
 * Wraps a Func<bool> as an Android long-click listener; a null delegate returns false, so the long
 * click is not treated as consumed.
 */
using Android.Views;
using System;

namespace SyreRa.Components.Android.Renderers.Web
{
    public class LongClickListener : Java.Lang.Object, View.IOnLongClickListener
    {
        private readonly Func<bool> _onLongClick;

        public LongClickListener(Func<bool> onLongClick)
        {
            _onLongClick = onLongClick;
        }

        public bool OnLongClick(View? v)
        {
            return _onLongClick?.Invoke() ?? false;
        }
    }
}
