// Stand-in for AndroidX and Xamarin.Essentials: only the members the app calls. Permissions are granted at once
// and the clipboard keeps the last text, as on a phone whose user allows the call log.
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray());
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public static class Clipboard
    {
        static string text;
        public static Task SetTextAsync(string text) { Clipboard.text = text; return Task.CompletedTask; }
        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }
}
