/*
 * Declares two plain property classes with no behaviour: one holds four strings, the other two
 * strings and a boolean, and nothing here fills or validates them.
 */
using Android.Widget;
using Java.Lang;
using Android.Views.InputMethods;
using Android.Runtime;
using Android.Hardware.Biometrics;

namespace ZenvoRo.Droid
{
    public class Bussinessclass
    {
        public string name { get; set; }
        public string id { get; set; }
        public string location { get; set; }
        public string website { get; set; }
    }

    public class Chatclass
    {
        public string text { get; set; }
        public string id { get; set; }
        public bool isoutgoing { get; set; }
    }
}
