using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The sliding side menu of the home screens. Its first child is the screen's content and its
    /// second the menu panel, which lies over the content while the menu is open. The menu starts
    /// closed.
    /// </summary>
    public class Sidemenu : FrameLayout
    {
        const long SLIDE_DURATION = 250;
        bool opened;

        public Sidemenu(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        View Menu
        {
            get { return GetChildAt(1); }
        }

        /// <summary>
        /// While true the menu does not open; closing it still works.
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Opens or closes the menu at once.
        /// </summary>
        public bool Opened
        {
            get { return opened; }
            set
            {
                if (value && IsDisabled)
                    return;
                opened = value;
                Menu.TranslationX = 0;
                Menu.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Opens or closes the menu with a slide from or to the left edge.
        /// </summary>
        public bool AnimatedOpened
        {
            get { return opened; }
            set
            {
                if (value && IsDisabled)
                    return;
                if (value == opened)
                    return;
                opened = value;
                if (value)
                {
                    Menu.TranslationX = -Menu.Width;
                    Menu.Visibility = ViewStates.Visible;
                    Menu.Animate().TranslationX(0).SetDuration(SLIDE_DURATION).Start();
                }
                else
                {
                    // The panel is hidden only if no open has come since this close started.
                    Menu.Animate().TranslationX(-Menu.Width).SetDuration(SLIDE_DURATION).WithEndAction(new Java.Lang.Runnable(() =>
                    {
                        if (!opened)
                            Menu.Visibility = ViewStates.Gone;
                    })).Start();
                }
            }
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            Opened = false;
        }
    }
}
