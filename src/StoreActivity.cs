/*
 * Shows a single store that arrives as JSON in the launching intent: its name and tags go into
 * labels and its remotes into a list. Tapping a remote copies its Anydesk ID to the clipboard and
 * confirms it with a toast.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelveDor.Models;
using Xamarin.Essentials;

namespace VelveDor
{
    [Activity(Label = "StoreActivity")]
    public class StoreActivity : Activity
    {
        TextView lblStoreName;
        TextView lblStoreTelephone;
        TextView lblStoreTag;
        ListView remotesList;

        RemoteAdapter remotesAdapter;
        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.store_activity);

            lblStoreName = FindViewById<TextView>(Resource.Id.lblStoreName);
            lblStoreTelephone = FindViewById<TextView>(Resource.Id.lblStoreTelephone);
            lblStoreTag = FindViewById<TextView>(Resource.Id.lblStoreTag);
            remotesList = FindViewById<ListView>(Resource.Id.lstCustomers);

            // The launching intent must carry the store's JSON under this key, in the form written
            // by Store.Serialize.
            var json = Intent.GetStringExtra("Store");
            var store = Store.Deserialize(json);
            
            lblStoreName.Text = store.Name;
            lblStoreTelephone.LongClick += LblStoreTelephone_LongClick;
            // Tags may be null in the JSON, so an empty string is shown in its place.
            lblStoreTag.Text = store.Tags ?? "";

            // The adapter is kept in a field so the click handler can read remotes back by
            // position.
            remotesAdapter = new RemoteAdapter(this, store.Remotes);
            remotesList.Adapter = remotesAdapter;
            remotesList.ItemClick += RemotesList_ItemClick;
        }

        private void LblStoreTelephone_LongClick(object sender, View.LongClickEventArgs e)
        {
            
        }

        private async void RemotesList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Gets the tapped row's remote from the adapter by its list position.
            var remote = remotesAdapter[e.Position];
            await Clipboard.SetTextAsync(remote.AnydeskID);
            Toast.MakeText(this, $"Anydesk id: {remote.AnydeskID} copied to clipboard.", ToastLength.Long).Show();
        }
    }
}
