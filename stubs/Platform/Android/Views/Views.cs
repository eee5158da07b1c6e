// Stand-in for Android.Views: views inflated from the shipped layout XML, found by id, with their raw attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Up = 1
    }

    public class View : Java.Lang.Object
    {
        internal IOnTouchListener TouchListener;

        public View(Context context = null)
        {
        }

        public int Id { get; set; }
        // The id's resource name and the layout's attributes by local name (stand-in only: the binding layer and the device read them).
        public string IdName { get; internal set; }
        public IDictionary<string, string> Attributes { get; } = new Dictionary<string, string>();
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public string ContentDescription { get; set; }
        public Drawable Background { get; set; }
        /// <summary>
        /// These are fixed here: every view spans 0 to 1080, whatever its layout, unlike Android's
        /// measured positions.
        /// </summary>
        public int Left => 0;
        public int Right => 1080;
        public int ScrollY { get; internal set; }
        // One observer for the whole view tree, as the window's is on Android.
        public ViewTreeObserver ViewTreeObserver => Parent?.ViewTreeObserver ?? (_treeObserver ?? (_treeObserver = new ViewTreeObserver()));
        private ViewTreeObserver _treeObserver;

        public event EventHandler Click;
        public event EventHandler LongClick;

        public void SetOnTouchListener(IOnTouchListener l) => TouchListener = l;
        public bool PerformClick() => Raise(Click);
        public bool PerformLongClick() => Raise(LongClick);

        private bool Raise(EventHandler handler)
        {
            handler?.Invoke(this, EventArgs.Empty);
            return handler != null;
        }

        public T FindViewById<T>(int id) where T : View =>
            (T)(Id == id ? this : (this as ViewGroup)?.Children.Select(c => c.FindViewById<View>(id)).FirstOrDefault(v => v != null));

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => Children[index];

        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action, float rawX)
        {
            Action = action;
            RawX = rawX;
        }

        public MotionEventActions Action { get; }
        public float RawX { get; }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnScrollChangedListener> _scrollChangedListeners = new List<IOnScrollChangedListener>();

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => _scrollChangedListeners.Add(listener);

        internal void DispatchOnScrollChanged() => _scrollChangedListeners.ForEach(l => l.OnScrollChanged());

        public interface IOnScrollChangedListener
        {
            void OnScrollChanged();
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        internal LayoutInflater()
        {
        }

        /// <summary>
        /// The root argument is ignored here, so the inflated view is never attached to it, unlike
        /// Android when a root is given.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) =>
            Create(XDocument.Load(StandIn.AppResources.File($"layout/{StandIn.AppResources.Name(resource)}.axml")).Root);

        private static View Create(XElement element)
        {
            var name = element.Name.LocalName.Split('.').Last();
            // An element whose name matches no View type throws InvalidOperationException here,
            // where Android's inflater throws InflateException.
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => t.Name == name && typeof(View).IsAssignableFrom(t)));
            foreach (var a in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
                view.Attributes[a.Name.LocalName] = a.Value;
            string Attr(string key) => view.Attributes.TryGetValue(key, out var value) ? value : null;
            string Ref(string value) => value?.Substring(value.IndexOf('/') + 1);
            if (Attr("id") != null)
                view.Id = StandIn.AppResources.Id("id", view.IdName = Ref(Attr("id")));
            if (Attr("visibility") != null)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), Attr("visibility"), true);
            if (view is Widget.TextView text)
            {
                text.Text = Attr("text");
                text.Hint = Attr("hint");
                if ((Attr("drawableEnd") ?? Attr("drawableRight")) != null)
                    text.GetCompoundDrawables()[2] = new Drawable();
            }
            if (view is Widget.ImageView image && Attr("src") != null)
                image.ImageName = Ref(Attr("src"));
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}
