/*
 * Feeds a list of Remote entries to an Android list view, one row per entry. GetView reuses a
 * recycled row when one is passed in, otherwise inflates the row layout, and then fills the title
 * and three ID labels.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelveDor.Models;
namespace VelveDor
{
    public class RemoteAdapter : BaseAdapter<Remote>
    {
        /// <summary>
        /// The indexer, Count and GetView all read this list directly, so each call sees its
        /// current contents.
        /// </summary>
        public List<Remote> Remotes;
        Activity context;
        public RemoteAdapter(Activity Context, List<Remote> Remotes) : base()
        {
            context = Context;
            this.Remotes = Remotes;
        }
        public override Remote this[int position]
        {
            get { return Remotes[position]; }
        }

        public override int Count
        {
            get { return Remotes.Count; }
        }

        public override long GetItemId(int position)
        {
            // The row position doubles as the item ID, so IDs shift when the list changes.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Remotes[position];
            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate
                (Resource.Layout.xremote_row, null);
            view.FindViewById<TextView>(Resource.Id.lblTitle).Text = item.Name;
            // A null ID leaves only the prefix, for example "Ammyy: ".
            view.FindViewById<TextView>(Resource.Id.lblAmmyyID).Text = "Ammyy: "+item.AmmyyID;
            view.FindViewById<TextView>(Resource.Id.lblAnydeskID).Text = "Anydesk: " + item.AnydeskID;
            view.FindViewById<TextView>(Resource.Id.lblTeamviewerID).Text = "Teamviewer: " + item.TeamviewerID;
          
            return view;
        }
    }
}
