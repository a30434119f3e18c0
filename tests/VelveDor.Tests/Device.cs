using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Widget;
using FirebirdSql.Data.FirebirdClient;
using Xamarin.Essentials;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VelveDor.Tests
{
    /// <summary>
    /// The stand-in phone with the app on it, and the firm's database holding three active shops, one with no name
    /// or phone, and an inactive one.
    /// </summary>
    static class Device
    {
        public static readonly string ConnectionString = (string)typeof(MainActivity)
            .GetField("internetString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new MainActivity());

        static Device()
        {
            using var connection = new FbConnection(ConnectionString);
            connection.Open();
            foreach (var table in new[] { "shmeiwseis", "ridb", "katasthma" })
                Exec(connection, "DELETE FROM " + table);
            var store = "INSERT INTO katasthma (ID, NAME, THLEFONO, TAGS, ISACTIVE) VALUES (@p0, @p1, @p2, @p3, @p4)";
            Exec(connection, store, 1, "ALPHA MARKET", "2101111111", "bakery", true);
            Exec(connection, store, 2, "BETA SHOP", "2102222222", null, true);
            Exec(connection, store, 3, "GAMMA OLD", "2103333333", "closed", false);
            Exec(connection, store, 4, null, null, null, true);
            var remote = "INSERT INTO ridb (ID, NAME, AMMYID, ADID, TVID, AMPASS, KAT_ID, ISACTIVE) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)";
            Exec(connection, remote, 1, "PC1", "111", "222", "333", "secret", 1, true);
            Exec(connection, remote, 2, "PC2", null, "444", null, null, 1, true);
            Exec(connection, remote, 3, "RETIRED", "555", "666", "777", null, 1, false);
            Exec(connection, remote, 4, "GAMMA PC", "888", "999", "000", null, 3, true);
            var note = "INSERT INTO shmeiwseis (ID, SHM, \"DATETIME\", TITLE, KATASTHMA_ID) VALUES (@p0, @p1, @p2, @p3, @p4)";
            Exec(connection, note, 1, "call after 10", new DateTime(2026, 1, 2, 3, 4, 5), "hours", 1);
            Exec(connection, note, 2, "new printer", null, "printer", 1);
            Exec(connection, note, 3, "closed down", null, "gamma", 3);
        }

        static void Exec(FbConnection connection, string sql, params object[] values)
        {
            using var command = new FbCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        /// <summary>A phone with nothing on its screen and an empty clipboard.</summary>
        public static void Reset()
        {
            Application.Activities.Clear();
            Clipboard.SetTextAsync(null);
            Toast.Last = null;
        }

        /// <summary>Starts the app as the phone does, with these calls in the call log, the newest last.</summary>
        public static Activity Start(params string[] numbers)
        {
            Phone.Start(numbers);
            Looper.Loop();
            return Screen;
        }

        public static Activity Screen => Application.Activities.Last();

        public static string Clip => Clipboard.GetTextAsync().Result;

        /// <summary>Each row of the list as the screen shows it.</summary>
        public static string[] Rows(ListView list) =>
            Enumerable.Range(0, list.Adapter.Count).Select(i => Phone.Text(list.Adapter.GetView(i, null, list))).ToArray();
    }
}
