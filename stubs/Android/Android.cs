// Stand-in for the Android device: only the Android members the app calls, behaving as a phone does.
// Application.Activities, AlertDialog.Showing, Toast.Last and Looper.Loop are the stand-in's own, for the launcher and tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Database;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission { public const string ReadCallLog = "android.permission.READ_CALL_LOG"; }
    }

    public static class Resource
    {
        public static class Id { public const int Content = 0x01020002; }
        public static class Layout { public const int SimpleListItem1 = 0x01090003; }
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
        /// <summary>The back stack: the last one is the screen.</summary>
        public static List<Activity> Activities { get; } = new List<Activity>();
    }

    public class Activity : Context
    {
        ViewGroup content;
        LayoutInflater inflater;
        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => inflater ??= new LayoutInflater(this);

        protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        public void SetContentView(int layoutResID)
        {
            content = new ViewGroup { Id = Resource.Id.Content };
            content.AddView(LayoutInflater.Inflate(layoutResID, null));
        }

        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }

        /// <summary>
        /// Android's Finish is asynchronous and runs the pause and destroy steps; here the activity
        /// is only removed from the back stack.
        /// </summary>
        public void Finish() => Application.Activities.Remove(this);

        /// <summary>Called on the main thread, as the app does, it runs the action at once.</summary>
        public void RunOnUiThread(Action action) => action();
    }

    public class AlertDialog
    {
        public static AlertDialog Showing;
        public string Message { get; private set; }

        public void Show() => Showing = this;
        public void Hide() => Showing = Showing == this ? null : Showing;

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            /// <summary>
            /// The argument is ignored, whereas Android stores it and lets back or an outside touch
            /// close the dialog only when it is true.
            /// </summary>
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public AlertDialog Create() => SynchronizationContext.Current is Android.OS.Looper ? dialog
                : throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        static readonly ContentResolver resolver = new ContentResolver();

        // The phone's runtime has code page 1253, which the connection string's WIN1253 needs.
        static Context() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        public ContentResolver ContentResolver => resolver;

        public void StartActivity(Intent intent)
        {
            var activity = (Android.App.Activity)Activator.CreateInstance(intent.Type);
            activity.Intent = intent;
            Android.App.Application.Activities.Add(activity);
            // OnCreate runs here, inside StartActivity, whereas Android starts the activity only
            // after the caller's handler returns.
            activity.OnCreate(null);
        }
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public Type Type { get; }
        public Intent(Context context, Type type) => Type = type;
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
    }

    public class ContentValues : Dictionary<string, object>
    {
        public ContentValues() : base(StringComparer.OrdinalIgnoreCase) { }
        public void Put(string key, string value) => this[key] = value;
        public void Put(string key, long value) => this[key] = value;
    }

    /// <summary>Content tables by uri, such as the call log.</summary>
    public class ContentResolver
    {
        readonly Dictionary<string, List<ContentValues>> tables = new Dictionary<string, List<ContentValues>>();

        List<ContentValues> Table(Android.Net.Uri uri) =>
            tables.TryGetValue(uri.ToString(), out var rows) ? rows : tables[uri.ToString()] = new List<ContentValues>();

        public void Insert(Android.Net.Uri uri, ContentValues values) => Table(uri).Add(values);

        /// <summary>
        /// Every row is removed, whatever the where clause and arguments, whereas Android deletes
        /// only matching rows.
        /// </summary>
        public int Delete(Android.Net.Uri uri, string where, string[] selectionArgs)
        {
            var rows = Table(uri);
            var count = rows.Count;
            rows.Clear();
            return count;
        }

        /// <summary>Every row, sorted by the first word of sortOrder, a column name.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var rows = Table(uri).AsEnumerable();
            // Only the column name is used, so a "DESC" after it is ignored and rows are always
            // ascending; projection and selection are ignored too.
            var column = sortOrder?.Split(' ')[0];
            if (column != null)
                rows = rows.OrderBy(r => r.GetValueOrDefault(column));
            return new Cursor(rows.ToList());
        }

        class Cursor : ICursor
        {
            readonly List<ContentValues> rows;
            readonly List<string> columns;
            int position = -1;

            public Cursor(List<ContentValues> rows)
            {
                this.rows = rows;
                columns = rows.SelectMany(r => r.Keys).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            }

            public bool MoveToLast() => (position = rows.Count - 1) >= 0;
            public int GetColumnIndex(string columnName) => columns.FindIndex(c => c.Equals(columnName, StringComparison.OrdinalIgnoreCase));
            public string GetString(int columnIndex) => rows[position].GetValueOrDefault(columns[columnIndex])?.ToString();
            public void Close() => rows.Clear();
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToLast();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) => this.text = text;
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle { }

    /// <summary>
    /// The main thread's queue: dialogs are made only on a thread that prepared it, and awaits in the app come back
    /// to it. Loop runs it until the app is idle: no async handler unfinished and nothing queued.
    /// </summary>
    public class Looper : SynchronizationContext
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static int busy;

        public static void Prepare() => SetSynchronizationContext(new Looper());

        public static void Loop()
        {
            while (busy > 0 || queue.Count > 0)
                queue.Take()();
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref busy);
        public override void OperationCompleted() => Interlocked.Decrement(ref busy);
    }
}

namespace Android.Runtime
{
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs { }
}
