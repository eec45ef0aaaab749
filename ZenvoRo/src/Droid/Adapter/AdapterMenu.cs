/*
 * Supplies the side menu list with exactly one row: the backing list starts with a single entry
 * and nothing in this class adds more, so Count is 1. GetView inflates the menu_row layout once
 * per recycled view and keeps a MenuViewHolder in the view's Tag. On every call it binds that
 * holder to the hosting activity and to the Sidemenu given at construction. The stored item value
 * and the position play no part in binding.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Portable;
using ZenvoRo.Shared.Models;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Comman;
using Android.Content.Res;
using Android.Graphics;
using ZenvoRo.Droid.Helper;
using Android.Graphics.Drawables;
using XamarinSQLite = SQLite;
using SDEK = ZenvoRo.SharedDynamicElementsKit;
using WebServicesClient;
using WebServicesClient.Enums;
using Java.Net;

namespace ZenvoRo.Droid.Adapter
{
    public class AdapterMenu : BaseAdapter<int>
    {
        /// <summary>
        /// Backing values. Only their number matters, because the row content comes entirely from
        /// the holder binding.
        /// </summary>
        List<int> Listitems;
        private Android.App.Activity context;
        bool EditStatus;
        Sidemenu mDrawerLayout;
        public AdapterMenu(Android.App.Activity context,Sidemenu drawerLayout)
        {
            mDrawerLayout = drawerLayout;
            this.context = context;
            Listitems = new List<int>();
            Listitems.Add(1);
           

        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int this[int position]
        {
            get
            {
                return Listitems[position];
            }
        }
        public override int Count
        {
            get
            {
                return Listitems.Count;
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MenuViewHolder recordViewHolder = null;
            View row = convertView;
            if (row == null)
            {
                // The row is inflated without a parent and returned, and the list view attaches it
                // itself.
                row = context.LayoutInflater.Inflate(Resource.Layout.menu_row, null);
                recordViewHolder = new MenuViewHolder();
                recordViewHolder.InitializeNotAccepted(row);
                row.Tag = recordViewHolder; // save holder for further access.
            }
            else
            {
                recordViewHolder = (MenuViewHolder)row.Tag;
            
            }

            // Runs on fresh and recycled rows alike, so a recycled row is rebound to the current
            // activity and drawer every time.
            recordViewHolder.BindNotAccepted(context, mDrawerLayout);

            
            return row;
        }
    }
}
