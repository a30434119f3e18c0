/*
 * Shows a searchable list of stores loaded from a database and opens a detail screen for the one
 * chosen. OnCreate wires up the views and handlers, awaits the store list, binds it to the list
 * view through an adapter and then hides a loading dialog. The full list stays in _stores, and
 * each change to the search text builds a new adapter over a filtered copy, so tap and long-press
 * read from whichever adapter is current. After loading, the newest call-log number, minus a
 * leading 0030 or +30, is copied to the clipboard so the paste button can put it in the search
 * box.
 */
using System;

using Android.App;
using Android.Content.PM;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using Android.OS;
using Android.Widget;
using Xamarin.Essentials;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using VelveDor.Models;
using Android.Content;
using Android.Text;
using Android.Database;
using Android.Runtime;

namespace VelveDor
{
    [Activity(Label = "@string/app_name", Icon = "@drawable/AD", Theme = "@style/AppTheme", MainLauncher = true)]
    public class MainActivity : AppCompatActivity
    {
        ListView listView;
        EditText txtSearch;
        Button btnClearSearch;
        Button btnPasteTelephone;
        ArrayAdapter<Store> storesAdapter;
        /// <summary>
        /// Holds the unfiltered list. The adapter may hold only a filtered subset, so positions
        /// from list events index the adapter, not this list.
        /// </summary>
        List<Store> _stores = new List<Store>();
        /// <summary>
        /// Passed unchanged to DbService when the store list is loaded.
        /// </summary>
        string internetString = "User=SYSDBA;Password=<db-password>;" +
                                "Database=db-host.example:c:\\ammybase\\ammydesk.fdb;" +
                                "Port=59000;" +
                                "CharSet=WIN1253;" +
                                "ConnectionTimeout =8;";
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.activity_main);
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            AlertDialog loadingDialog = null;
            // The dialog is kept in loadingDialog so it can be hidden after loading; the
            // null-conditional there covers the case where it was never created.
            RunOnUiThread(() =>
            {
                builder.SetCancelable(true);
                builder.SetMessage("loading...");
                loadingDialog = builder.Create();
                loadingDialog.Show();
            });

            #region Views

            txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            btnClearSearch = FindViewById<Button>(Resource.Id.btnClearSearch);
            btnClearSearch.Click += BtnClearSearch_Click;

            btnPasteTelephone = FindViewById<Button>(Resource.Id.btnPasteTelephone);
            btnPasteTelephone.Click += BtnPasteTelephone_Click;

            listView = FindViewById<ListView>(Resource.Id.listViewStores);
            listView.ItemClick += (s, e) =>
            {
                // The position indexes the current adapter, which after a search is the filtered
                // list.
                var store = storesAdapter.GetItem(e.Position);

                var storeActivity = new Intent(this, typeof(StoreActivity));
                // The store goes to StoreActivity as a serialized string under the key "Store".
                string serializedStore = store.Serialize();
                storeActivity.PutExtra("Store", serializedStore);
                this.StartActivity(storeActivity);
            };
            listView.ItemLongClick += ListView_ItemLongClick;

            txtSearch.TextChanged += TxtSearch_TextChanged;
            #endregion

            var dbService = new DbService(internetString);
            // Until this completes, _stores is empty, so typing earlier filters to nothing; the
            // adapter built here then replaces any such filtered one.
            _stores = await dbService.GetStoresAsync();

            storesAdapter = new ArrayAdapter<Store>(this,
                Android.Resource.Layout.SimpleListItem1,
                _stores);

            listView.Adapter = storesAdapter;
            loadingDialog?.Hide();

            // The request uses code 1, and its answer comes back through
            // OnRequestPermissionsResult.
            if (!ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.ReadCallLog))
            {
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadCallLog }, 1);
            }

            // This runs right after the request without waiting for the answer; if the read fails,
            // the result is empty and the clipboard is left unchanged.
            var call = GetCall();
            if (!string.IsNullOrEmpty(call))
            {
                await Clipboard.SetTextAsync(call);
            }
        }

        /// <summary>
        /// Setting the text raises TextChanged, so the pasted value filters the list at once.
        /// </summary>
        async void BtnPasteTelephone_Click(object sender, EventArgs e)
        {
            txtSearch.Text = await Clipboard.GetTextAsync();
        }

        void BtnClearSearch_Click(object sender, EventArgs e)
        {
            txtSearch.Text = string.Empty;
        }

        /// <summary>
        /// Returns the number of the newest call-log entry: the query sorts by date ascending and
        /// the cursor moves to the last row. Any exception yields an empty string.
        /// </summary>
        string GetCall()
        {
            string phNumber = string.Empty;
            try
            {
                Context context = Android.App.Application.Context;

                string callOfTheDate = DateTime.Now.AddDays(-50).ToString();

                if (callOfTheDate == null || callOfTheDate == "")
                    callOfTheDate = "0";

                var cursor = context.ContentResolver.Query(Android.Net.Uri.Parse("content://call_log/calls"), null, null, null, "Date ASC");
                if (cursor.MoveToLast())
                {
                    phNumber = cursor.GetString(cursor.GetColumnIndex("number"));
                    // Example: 00302101234567 loses four characters and becomes 2101234567;
                    // +302101234567 loses three and gives the same result.
                    if (phNumber.StartsWith("0030"))
                    {
                        phNumber = phNumber.Remove(0, 4);
                    }
                    else if (phNumber.StartsWith("+30"))
                    {
                        phNumber = phNumber.Remove(0, 3);

                    }
                }
                cursor.Close();
            }
            catch (Exception)
            {

            }
            return phNumber;
        }

        /// <summary>
        /// A long-press opens the same detail screen as a tap.
        /// </summary>
        void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var store = storesAdapter.GetItem(e.Position);

            var storeActivity = new Intent(this, typeof(StoreActivity));
            string serializedStore = store.Serialize();
            storeActivity.PutExtra("Store", serializedStore);
            this.StartActivity(storeActivity);
        }

        void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the query is upper-cased, so a name matches only if it contains the upper-case
            // text, and a null name counts as empty. An empty query matches every store.
            var filteredStores = _stores.Where(a => (a.Name ?? "").Contains(txtSearch.Text.ToUpper())).ToList();
            storesAdapter = new ArrayAdapter<Store>(this,
               Android.Resource.Layout.SimpleListItem1,
               filteredStores);
            listView.Adapter = storesAdapter;
        }
        
        /// <summary>
        /// Forwards the results to Xamarin.Essentials so its permission requests can complete, then
        /// to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
