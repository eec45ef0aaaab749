using System;
using Android.Views;
using Android.Graphics;

namespace ZenvoRo.Droid
{
    public class KeyboardListener
    {
        private View Layout;
        interfaceKeyboard interfaceKeyboard;
        public IntPtr Handle { get; }

        public KeyboardListener(View Layoutv, interfaceKeyboard interfaceKeyboard)
        {
            Layout = Layoutv;

            try
            {
                this.interfaceKeyboard = interfaceKeyboard;
            }
            catch
            {
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Each call reports the state even when it has not changed, so the receiver must accept
        /// repeats.
        /// </summary>
        public void OnGlobalLayout()
        {
            Rect r = new Rect();
            Layout.GetWindowVisibleDisplayFrame(r);

            var screenHeight = Layout.RootView.Height;

            // r.bottom is the position above soft keypad or device button.
            // if keypad is shown, the r.bottom is smaller than that before.
            int keypadHeight = screenHeight - r.Bottom;

            // The threshold is 15% of the root height. On a 2000 px root, a gap over 300 px means
            // open, and a smaller gap such as a navigation bar means closed.
            if (keypadHeight > screenHeight * 0.15)
            {
                // keyboard is opened
                interfaceKeyboard.OnKeyboardvisible(true);
            }
            else
            {
                // keyboard is closed
                interfaceKeyboard.OnKeyboardvisible(false);
            }
        }
    }
}
