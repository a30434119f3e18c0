using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using VelveDor.Models;
using Xunit;

namespace VelveDor.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Expected row texts of the two named active shops: the seeded name, then "\n\r", then the
        /// telephone.
        /// </summary>
        const string Alpha = "ALPHA MARKET\n\r2101111111", Beta = "BETA SHOP\n\r2102222222";

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public AppTests() => Device.Reset();

        static ListView Stores(Activity main) => main.FindViewById<ListView>(Resource.Id.listViewStores);

        static EditText Search(Activity main) => main.FindViewById<EditText>(Resource.Id.txtSearch);

        [Fact]
        public void Start_ListsTheActiveShopsWithTheirActiveMachinesAndNotes()
        {
            Phone.Start();
            // Before the loop runs, only the loading dialog is up; after Looper.Loop it must be
            // gone.
            Assert.Equal("loading...", AlertDialog.Showing?.Message);
            Looper.Loop();
            Assert.Null(AlertDialog.Showing);
            var list = Stores(Device.Screen);

            // Three active shops give three rows, and the nameless shop 4 shows as "". The sort
            // makes the check independent of the list's order, and "" sorts first.
            Assert.Equal(new[] { "", Alpha, Beta }, Device.Rows(list).OrderBy(r => r));
            var stores = Enumerable.Range(0, list.Adapter.Count).Select(((ArrayAdapter<Store>)list.Adapter).GetItem).OrderBy(s => s.ID).ToList();
            // Sorted by ID the stores are 1, 2 and 4: only shop 1 was seeded with a tag.
            Assert.Equal(new[] { "bakery", null, null }, stores.Select(s => s.Tags));
            var pc1 = Assert.Single(stores[0].Remotes, r => r.Name == "PC1");
            Assert.Equal(("111", "222", "333", "secret", 1), (pc1.AmmyyID, pc1.AnydeskID, pc1.TeamviewerID, pc1.AmmyyPassword, pc1.StoreID));
            // RETIRED, seeded for shop 1 but inactive, must not appear.
            Assert.Equal(new[] { "PC1", "PC2" }, stores[0].Remotes.Select(r => r.Name).OrderBy(n => n));
            var note = Assert.Single(stores[0].Notes, n => n.ID == 1);
            Assert.Equal(("call after 10", "hours", new DateTime(2026, 1, 2, 3, 4, 5)), (note.Value, note.Title, note.Created));
            Assert.Equal(2, stores[0].Notes.Count);
            Assert.Empty(stores[1].Remotes);
            Assert.Empty(stores[1].Notes);
        }

        [Fact]
        public void Start_WithTheServerUnreachable_ListsNothing()
        {
            // Port 59999 has no server, so the expected result is an empty list rather than an
            // exception.
            Assert.Empty(new DbService(Device.ConnectionString.Replace("Port=59000", "Port=59999")).GetStores());
        }

        [Fact]
        public void Search_NarrowsToTheShopsHoldingTheUpperCasedText()
        {
            Phone.Start();
            // Typed while loading is still pending, then typed again after the loop to filter the
            // loaded rows.
            Search(Device.Screen).Text = "beta";
            Looper.Loop();
            var main = Device.Screen;

            Search(main).Text = "beta";
            // Lower-case "beta" must still match "BETA SHOP".
            Assert.Equal(new[] { Beta }, Device.Rows(Stores(main)));
            Search(main).Text = "nowhere";
            Assert.Empty(Device.Rows(Stores(main)));
        }

        [Fact]
        public void Clear_EmptiesTheSearchAndBringsBackEveryShop()
        {
            var main = Device.Start();
            // "2101" matches only Alpha's telephone, so the clear must bring back all three rows.
            Search(main).Text = "2101";

            main.FindViewById<Button>(Resource.Id.btnClearSearch).PerformClick();

            Assert.Equal("", Search(main).Text);
            Assert.Equal(3, Stores(main).Adapter.Count);
        }

        [Fact]
        public void LastCall_PutsTheNewestNumberWithoutTheCountryCodeOnTheClipboard()
        {
            // The last number is the newest call; "0030" is dropped, giving 2101111111.
            Device.Start("6900000000", "00302101111111");
            Assert.Equal("2101111111", Device.Clip);
            Device.Start("00302101111111", "+302102222222");
            Assert.Equal("2102222222", Device.Clip);
            // With an empty call log the clipboard keeps the previous test step's number, since
            // Reset runs only once per test.
            Device.Start();
            Assert.Equal("2102222222", Device.Clip);
        }

        [Fact]
        public void Paste_SearchesForTheClipboard()
        {
            var main = Device.Start();
            main.FindViewById<Button>(Resource.Id.btnPasteTelephone).PerformClick();
            // The clipboard is empty after Reset, so the search stays "" and all three shops
            // remain.
            Assert.Equal("", Search(main).Text);
            Assert.Equal(3, Stores(main).Adapter.Count);

            main = Device.Start("+302102222222");
            main.FindViewById<Button>(Resource.Id.btnPasteTelephone).PerformClick();
            Assert.Equal("2102222222", Search(main).Text);
            Assert.Equal(new[] { Beta }, Device.Rows(Stores(main)));
        }

        [Fact]
        public void OpenShop_ByTapOrLongPress_ShowsItsNameTagsAndMachines()
        {
            var main = Device.Start();
            var rows = Device.Rows(Stores(main)).ToList();

            // Positions come from the row texts because the list order is not fixed.
            Stores(main).PerformItemClick(null, rows.IndexOf(Alpha), 0);
            var shop = Device.Screen;
            Assert.IsType<StoreActivity>(shop);
            Assert.Equal(Alpha, shop.FindViewById<TextView>(Resource.Id.lblStoreName).Text);
            Assert.Equal("bakery", shop.FindViewById<TextView>(Resource.Id.lblStoreTag).Text);
            Assert.Equal(new[] { "PC1 / Ammyy: 111 / Anydesk: 222 / Teamviewer: 333", "PC2 / Ammyy:  / Anydesk: 444 / Teamviewer: " },
                Device.Rows(shop.FindViewById<ListView>(Resource.Id.lstCustomers)).OrderBy(r => r));

            // Finishing pops the shop screen, leaving main on top for the long press.
            shop.Finish();
            Stores(main).PerformItemLongClick(null, rows.IndexOf(Beta), 0);
            Assert.Equal(Beta, Device.Screen.FindViewById<TextView>(Resource.Id.lblStoreName).Text);
            Assert.Equal("", Device.Screen.FindViewById<TextView>(Resource.Id.lblStoreTag).Text);
            Assert.Empty(Device.Rows(Device.Screen.FindViewById<ListView>(Resource.Id.lstCustomers)));
        }

        [Fact]
        public void CopyAnyDesk_TappingAMachinePutsItsIdOnTheClipboardAndSaysSo()
        {
            var main = Device.Start();
            Stores(main).PerformItemClick(null, Device.Rows(Stores(main)).ToList().IndexOf(Alpha), 0);
            var machines = Device.Screen.FindViewById<ListView>(Resource.Id.lstCustomers);

            // Tapping PC2, which has only an Anydesk id, must copy 444.
            machines.PerformItemClick(null, Device.Rows(machines).ToList().FindIndex(r => r.StartsWith("PC2")), 0);

            Assert.Equal("444", Device.Clip);
            Assert.Equal("Anydesk id: 444 copied to clipboard.", Toast.Last);
        }
    }
}
