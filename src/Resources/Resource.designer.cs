// The ids of the app's resources that the code uses, as the Android build generates them.
namespace VelveDor
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int btnClearSearch = 0x7f050000;
            public const int btnPasteTelephone = 0x7f050001;
            public const int lblAmmyyID = 0x7f050002;
            public const int lblAnydeskID = 0x7f050003;
            public const int lblStoreName = 0x7f050004;
            public const int lblStoreTag = 0x7f050005;
            public const int lblStoreTelephone = 0x7f050006;
            public const int lblTeamviewerID = 0x7f050007;
            public const int lblTitle = 0x7f050008;
            public const int listViewStores = 0x7f050009;
            public const int lstCustomers = 0x7f05000a;
            public const int txtSearch = 0x7f05000b;
        }

        public partial class Layout
        {
            public const int activity_main = 0x7f030000;
            public const int store_activity = 0x7f030001;
            public const int xremote_row = 0x7f030002;
        }
    }
}
