// Stand-in for the phone: puts each --call NUMBER into the call log (newest last), starts the app's
// MainLauncher activity and prints the screen; then reads commands from standard input, printing the
// screen after each: type ID TEXT, click ID, longclick ID, tap ID N, longtap ID N, back, quit.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;

var ids = typeof(VelveDor.Resource.Id).GetFields().ToDictionary(f => (int)f.GetValue(null), f => f.Name);
Phone.Start(args.Where((arg, i) => i % 2 == 1).ToArray());
Looper.Loop();
Print();
string line;
while (Application.Activities.Count > 0 && (line = Console.ReadLine()) != null && line != "quit")
{
    var words = line.Split(' ', 3);
    var screen = Application.Activities.Last();
    try
    {
        var view = words.Length > 1 ? screen.FindViewById<View>(ids.Single(p => p.Value == words[1]).Key) : null;
        switch (words[0])
        {
            case "type": ((TextView)view).Text = words.ElementAtOrDefault(2); break;
            case "click": view.PerformClick(); break;
            case "longclick": view.PerformLongClick(); break;
            case "tap": ((ListView)view).PerformItemClick(null, int.Parse(words[2]), 0); break;
            case "longtap": ((ListView)view).PerformItemLongClick(null, int.Parse(words[2]), 0); break;
            case "back": screen.Finish(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        Looper.Loop();
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
    Print();
}

void Print()
{
    if (Application.Activities.Count == 0)
        return;
    var screen = Application.Activities.Last();
    Console.WriteLine($"--- {screen.GetType().Name}");
    Show(screen.FindViewById<ViewGroup>(Android.Resource.Id.Content));
    if (AlertDialog.Showing != null)
        Console.WriteLine("dialog: " + AlertDialog.Showing.Message);
    Console.WriteLine("toast: " + Toast.Last);
    Console.WriteLine("clipboard: " + Clipboard.GetTextAsync().Result);
}

void Show(View view)
{
    if (ids.TryGetValue(view.Id, out var name))
        Console.Write(name + ": ");
    if (view is ListView list)
    {
        Console.WriteLine();
        for (int i = 0; list.Adapter != null && i < list.Adapter.Count; i++)
            Console.WriteLine($"  {i}. {Phone.Text(list.Adapter.GetView(i, null, list))}");
    }
    else if (view is TextView text)
        Console.WriteLine(text.Text);
    else
        for (int i = 0; i < ((ViewGroup)view).ChildCount; i++)
            Show(((ViewGroup)view).GetChildAt(i));
}

/// <summary>What the phone does to start the app.</summary>
public static class Phone
{
    /// <summary>
    /// Starts the MainLauncher activity on this thread, the main one, with these numbers in the call log, the newest
    /// last. Looper.Loop then runs the app until it is idle.
    /// </summary>
    public static void Start(params string[] calls)
    {
        var log = Android.Net.Uri.Parse("content://call_log/calls");
        Application.Context.ContentResolver.Delete(log, null, null);
        for (int i = 0; i < calls.Length; i++)
        {
            var call = new ContentValues();
            call.Put("number", calls[i]);
            call.Put("date", i);
            Application.Context.ContentResolver.Insert(log, call);
        }
        Looper.Prepare();
        var main = typeof(VelveDor.Resource).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Application.Context.StartActivity(new Intent(Application.Context, main));
    }

    /// <summary>The text a view shows: a row's texts joined by " / ".</summary>
    public static string Text(View view) => view is TextView text ? text.Text
        : string.Join(" / ", Enumerable.Range(0, ((ViewGroup)view).ChildCount).Select(i => Text(((ViewGroup)view).GetChildAt(i))));
}
