// Stand-in for Xamarin.Android.Support.v7.AppCompat (Android.Support.V7.App): AppCompatActivity and the AppCompat AlertDialog.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : global::Android.Support.V4.App.FragmentActivity
    {
        public AppCompatActivity() { }
        public AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>The AppCompat alert dialog: the platform one, made by a Builder whose methods return this Builder.</summary>
    public partial class AlertDialog : global::Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context) { }

        public new partial class Builder : global::Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }

            public new Builder SetTitle(string title) { base.SetTitle(title); return this; }
            public new Builder SetMessage(string message) { base.SetMessage(message); return this; }
            public new Builder SetCancelable(bool cancelable) { base.SetCancelable(cancelable); return this; }
            public new Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { base.SetPositiveButton(text, handler); return this; }
            public new AlertDialog Create() => (AlertDialog)base.Create();
            public new AlertDialog Show() => (AlertDialog)base.Show();

            /// <summary>
            /// This stub's dialog is a subclass of the platform AlertDialog, and its Builder
            /// extends the platform Builder, unlike AppCompat, whose AlertDialog derives from
            /// AppCompatDialog.
            /// </summary>
            protected override global::Android.App.AlertDialog NewDialog(Context context) => new AlertDialog(context);
        }
    }
}
