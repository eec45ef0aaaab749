// Stand-in for Android.App dialogs: a dialog is a window over its activity that the device
// shows, taps and dismisses. AlertDialog renders its title, message and buttons as views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;
        public Dialog(Context context) : this(context, 0) { }
        public Dialog(Context context, int themeResId) { Context = context; Owner = Find(context); }
        static Activity Find(Context c) => c as Activity ?? AppProcess.Current.Activities.Top;

        public Context Context { get; }
        internal Activity Owner { get; }
        public bool IsShowing { get; private set; }
        internal bool Cancelable { get; private set; } = true;
        public virtual Window Window => window ??= new Window(Context);
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null, false));
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public virtual T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);
        public virtual void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// The flag is ignored here, while Android cancels the dialog when a touch falls outside
        /// it.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetTitle(string title) { Title = title; }
        public string Title { get; protected set; }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => DismissEvent += (s, e) => listener?.OnDismiss(this);

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        bool created;

        public virtual void Show()
        {
            // This throws a plain Exception that only names BadTokenException in its message. Code
            // that catches WindowManager.BadTokenException, as it would on Android, does not catch
            // it.
            if (Owner == null || Owner.IsFinishing || Owner.IsDestroyed)
                throw new Exception("android.view.WindowManager$BadTokenException: Unable to add window -- is your activity running?");
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            Owner.Dialogs.Remove(this);
            Owner.Dialogs.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Owner?.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide() { IsShowing = false; Owner?.Dialogs.Remove(this); }

        public virtual void Cancel()
        {
            if (!IsShowing) return;
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    /// <summary>The AlertDialog of Android.App; the support library's one derives from it.</summary>
    public partial class AlertDialog : Dialog
    {
        internal readonly LinearLayout Panel;
        internal readonly TextView TitleView, MessageView;
        readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

        protected internal AlertDialog(Context context) : base(context)
        {
            Panel = new LinearLayout(context) { Orientation = Orientation.Vertical };
            TitleView = new TextView(context) { Visibility = ViewStates.Gone, Tag = "alertTitle" };
            MessageView = new TextView(context) { Visibility = ViewStates.Gone, Tag = "message" };
            Panel.AddView(TitleView);
            Panel.AddView(MessageView);
            base.SetContentView(Panel);
        }

        public override void SetTitle(string title) { base.SetTitle(title); TitleView.Text = title; TitleView.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible; }
        public void SetMessage(string message) { MessageView.Text = message; MessageView.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible; }
        public void SetView(View view) { Panel.AddView(view, 2); }
        public void SetCustomTitle(View view) { TitleView.Visibility = ViewStates.Gone; Panel.AddView(view, 0); }

        public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            if (!buttons.TryGetValue(which, out var button))
            {
                button = new Button(Context);
                buttons[which] = button;
                Panel.AddView(button);
            }
            button.Text = text;
            // Each call adds another click handler to the same button, so setting a button twice
            // runs both handlers. Android keeps only the last one. The Builder's repeated
            // Set…Button calls reach this method too.
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(which));
                Dismiss();
            };
        }

        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? b : null;

        public partial class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            View view, customTitle;
            bool cancelable = true;
            readonly List<(int, string, EventHandler<DialogClickEventArgs>)> buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) { this.context = context; }
            public Context Context => context;
            public Builder SetTitle(string value) { title = value; return this; }
            public Builder SetTitle(int resId) { title = context.GetString(resId); return this; }
            public Builder SetMessage(string value) { message = value; return this; }
            public Builder SetMessage(int resId) { message = context.GetString(resId); return this; }
            public Builder SetCancelable(bool value) { cancelable = value; return this; }
            public Builder SetView(View value) { view = value; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.From(context).Inflate(layoutResId, null); return this; }
            public Builder SetCustomTitle(View value) { customTitle = value; return this; }
            /// <summary>
            /// The icon is ignored and never shown, unlike Android.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((ButtonPositive, text, handler)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((ButtonNegative, text, handler)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((ButtonNeutral, text, handler)); return this; }

            public virtual AlertDialog Create()
            {
                var dialog = NewDialog(context);
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                if (customTitle != null) dialog.SetCustomTitle(customTitle);
                if (view != null) dialog.SetView(view);
                dialog.SetCancelable(cancelable);
                foreach (var (which, text, handler) in buttons) dialog.SetButton(which, text, handler);
                return dialog;
            }

            protected virtual AlertDialog NewDialog(Context context) => new AlertDialog(context);

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
