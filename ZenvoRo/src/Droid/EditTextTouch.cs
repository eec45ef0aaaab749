/*
 * Touch listener that stops parent views from intercepting a gesture on this view until the finger
 * lifts.
 */
using System;
using Android.Views;
namespace ZenvoRo.Droid
{
    public class EditTextTouch : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            v.Parent.RequestDisallowInterceptTouchEvent(true);
            var action = e.Action & MotionEventActions.Mask;
            if (action == MotionEventActions.Up)
            {
                v.Parent.RequestDisallowInterceptTouchEvent(false);
            }
            // Returning false leaves the event unconsumed, so the view still handles it.
            return false;
        }
    }
}
