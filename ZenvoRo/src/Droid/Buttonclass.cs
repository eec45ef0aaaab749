/*
 * Plain data holder with no behaviour: it carries an integer id, a name, a selected X and Y
 * position, a boolean status and a revision Guid, all freely readable and settable.
 */
using ZenvoRo.Shared;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Bumptech.Glide;
using System;
using Com.Bumptech.Glide.Load.Engine;
using Java.Net;

namespace ZenvoRo.Droid
{
    public class Buttonclass
    {
        public int id { get; set; }
        public string name { get; set; }
        public int SelectedX { get; set; }
        public int SelectedY { get; set; }
        public bool status { get; set; }
        public Guid RevisionID { get; set; }
    }
}
