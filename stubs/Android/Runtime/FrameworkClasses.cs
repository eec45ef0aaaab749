// The Java side of the framework classes that bound Java code extends: java.lang.Object and
// android.view.View (its bounds, layout and draw passes). Other framework types ([Register]ed in
// this assembly) are their own Java objects and get a plain class.
namespace Android.Runtime
{
    static class FrameworkClasses
    {
        const string CtorContextAttrsStyle = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";
        static readonly JavaMethodBody Nothing = (self, a) => null;

        internal static void Define()
        {
            JavaVM.DefineClass("java/lang/Object", null)
                .Method("<init>", "()V", Nothing);

            JavaVM.DefineClass("android/view/View", "java/lang/Object")
                .Field("mContext", "Landroid/content/Context;")
                .Field("mLeft", "I").Field("mTop", "I").Field("mRight", "I").Field("mBottom", "I")
                .Method("<init>", CtorContextAttrsStyle, (self, a) => { self.Set("mContext", a[0]); return null; })
                .Method("getWidth", "()I", (self, a) => self.Get<int>("mRight") - self.Get<int>("mLeft"))
                .Method("getHeight", "()I", (self, a) => self.Get<int>("mBottom") - self.Get<int>("mTop"))
                // layout(l, t, r, b): new bounds; a new size first goes to onSizeChanged, then onLayout.
                .Method("layout", "(IIII)V", (self, a) =>
                {
                    int l = (int)a[0], t = (int)a[1], r = (int)a[2], b = (int)a[3];
                    int oldW = (int)self.Call("getWidth", "()I"), oldH = (int)self.Call("getHeight", "()I");
                    bool changed = l != self.Get<int>("mLeft") || t != self.Get<int>("mTop") || r != self.Get<int>("mRight") || b != self.Get<int>("mBottom");
                    self.Set("mLeft", l); self.Set("mTop", t); self.Set("mRight", r); self.Set("mBottom", b);
                    if (r - l != oldW || b - t != oldH)
                        self.Call("onSizeChanged", "(IIII)V", r - l, b - t, oldW, oldH);
                    self.Call("onLayout", "(ZIIII)V", changed, l, t, r, b);
                    return null;
                })
                .Method("onSizeChanged", "(IIII)V", Nothing)
                .Method("onLayout", "(ZIIII)V", Nothing)
                .Method("draw", "(Landroid/graphics/Canvas;)V", (self, a) => self.Call("onDraw", "(Landroid/graphics/Canvas;)V", a[0]))
                .Method("onDraw", "(Landroid/graphics/Canvas;)V", Nothing)
                .Method("invalidate", "()V", Nothing);
        }
    }
}
