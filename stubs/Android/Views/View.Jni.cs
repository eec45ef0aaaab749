// View's side of the JNI stand-in: a bound view's managed peer is entered in the object table when
// its Java object is made, so that Java's calls back reach this same instance.
using System;
using Android.Runtime;

namespace Android.Views
{
    public partial class View
    {
        protected new void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            base.SetHandle(value, transfer);
            JavaVM.AddPeer(this);
        }
    }
}
