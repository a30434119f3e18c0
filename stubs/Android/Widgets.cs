// Stand-in for the Android device's views and widgets: only the members the app calls. Layouts are read from
// the XML that the app carries as embedded resources; android:id="@+id/NAME" is the app's Resource.Id.NAME.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }
        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        public bool PerformLongClick() { LongClick?.Invoke(this, new LongClickEventArgs()); return LongClick != null; }

        public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;

        public class LongClickEventArgs : EventArgs { }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        public void AddView(View child) => children.Add(child);

        public override T FindViewById<T>(int id) =>
            base.FindViewById<T>(id) ?? children.Select(c => c.FindViewById<T>(id)).FirstOrDefault(v => v != null);
    }

    public class LayoutInflater
    {
        readonly Type resources;
        public LayoutInflater(Context context) =>
            resources = context.GetType().Assembly.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null);

        public View Inflate(int resource, ViewGroup root)
        {
            var name = resources.GetNestedType("Layout").GetFields().First(f => resource.Equals(f.GetValue(null))).Name;
            var path = $"{resources.Namespace}.Resources.layout.{name}.xml";
            using var stream = resources.Assembly.GetManifestResourceStream(path);
            var view = Create(XElement.Load(stream));
            root?.AddView(view);
            return view;
        }

        View Create(XElement element)
        {
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Only android:id and android:text are read; Android applies every attribute of the
            // layout.
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = (int)resources.GetNestedType("Id").GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            if (view is Android.Widget.TextView text)
                text.Text = (string)element.Attribute(android + "text");
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => text;
            set { text = value ?? ""; TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs()); }
        }
    }

    public class EditText : TextView { }
    public class Button : TextView { }
    public class LinearLayout : ViewGroup { }

    /// <summary>
    /// This stub accepts children through AddView, whereas Android's AdapterView throws
    /// UnsupportedOperationException.
    /// </summary>
    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; set; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public int Position { get; set; }
        }
    }

    public class ListView : AdapterView
    {
        public BaseAdapter Adapter { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });
            return ItemClick != null;
        }

        /// <summary>The stand-in's own, as PerformItemClick is for ItemClick.</summary>
        public bool PerformItemLongClick(View view, int position, long id)
        {
            ItemLongClick?.Invoke(this, new ItemLongClickEventArgs { Position = position });
            return ItemLongClick != null;
        }
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    /// <summary>Each row is a TextView with its item's ToString().</summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly IList<T> items;
        /// <summary>
        /// The resource id is ignored; Android inflates that layout for each row.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) => items = objects;

        public override T this[int position] => items[position];
        public override int Count => items.Count;
        public T GetItem(int position) => items[position];
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView { Text = items[position].ToString() };
    }

    public enum ToastLength { Short, Long }

    public class Toast
    {
        public static string Last;
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        /// <summary>
        /// The duration is ignored, and Show only records the text in Last.
        /// </summary>
        public void Show() => Last = text;
    }
}
