// Stands in for Mono.Android's Android.Views, Android.Text and Android.Widget: a view tree with layout, touch dispatch, focus and text fields.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public enum MetaKeyStates { None = 0 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80, Start = 0x800003, End = 0x800005 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LightStatusBar = 0x2000 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    [Flags]
    public enum WindowManagerFlags { TranslucentStatus = 0x04000000, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;

        /// <summary>
        /// downTime, eventTime and metaState are dropped here; Android's MotionEvent keeps and
        /// reports them.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) => new MotionEvent(action, x, y);

        internal MotionEvent Offset(float dx, float dy) => new MotionEvent(Action, x + dx, y + dy);
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        internal readonly IBinder Token = new Binder();

        internal Window(Context context)
        {
            Context = context;
            DecorView = new ViewGroup(context);
        }

        public Context Context { get; }
        public View DecorView { get; }
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        public int StatusBarColor { get; private set; }
        public int NavigationBarColor { get; private set; }

        public void SetStatusBarColor(Color color) => StatusBarColor = color.ToArgb();

        public void SetNavigationBarColor(Color color) => NavigationBarColor = color.ToArgb();

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;
    }

    public class View : Java.Lang.Object
    {
        IOnTouchListener touchListener;
        internal View parent;
        internal int left, top;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; } = -1;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsFocused { get; private set; }

        /// <summary>Non-null while the view belongs to an activity's window.</summary>
        public IBinder WindowToken => (Context as Activity)?.Window.Token;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void Layout(int l, int t, int r, int b)
        {
            left = l;
            top = t;
            Width = r - l;
            Height = b - t;
            // changed is always true here; Android passes true only when the new bounds differ
            // from the old.
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        /// <summary>
        /// Draws nothing here; Android's Draw paints the background, the content and, for groups,
        /// the children.
        /// </summary>
        public virtual void Draw(Canvas canvas) { }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual bool DispatchTouchEvent(MotionEvent e) => (touchListener != null && touchListener.OnTouch(this, e)) || OnTouchEvent(e);

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>
        /// Looking up -1 finds any view left at the default Id here; Android returns null for NO_ID
        /// (-1).
        /// </summary>
        public virtual View FindViewById(int id) => id == Id ? this : null;

        /// <summary>
        /// Any view takes focus and true is returned here; Android refuses, returning false, for
        /// views that are not focusable or not visible.
        /// </summary>
        public bool RequestFocus()
        {
            if (Context is Activity activity && activity.CurrentFocus != this)
            {
                var old = activity.CurrentFocus;
                activity.CurrentFocus = this;
                old?.SetFocused(false);
            }
            SetFocused(true);
            return true;
        }

        /// <summary>Clears the focus of this view or, on an ancestor or the window's decor view, of the focused view inside.</summary>
        public void ClearFocus()
        {
            var activity = Context as Activity;
            var focused = activity?.CurrentFocus ?? this;
            for (var v = focused; v != null; v = v.parent)
                if (v == this || this == activity?.Window.DecorView)
                {
                    if (activity != null)
                        activity.CurrentFocus = null;
                    focused.SetFocused(false);
                    return;
                }
        }

        void SetFocused(bool focused)
        {
            if (IsFocused == focused)
                return;
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        /// <summary>
        /// A child that already has a parent is simply added again here; Android throws
        /// IllegalStateException.
        /// </summary>
        public void AddView(View child)
        {
            children.Add(child);
            child.parent = this;
        }

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public override View FindViewById(int id) => base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        /// <summary>
        /// Android's ViewGroup leaves OnLayout abstract; here each child is laid out over the
        /// group's full size at its top-left corner.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var child in children)
                child.Layout(0, 0, r - l, b - t);
        }

        /// <summary>The topmost child under the point gets the event first, in its own coordinates.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var c = children[i];
                float x = e.GetX() - c.left, y = e.GetY() - c.top;
                if (x >= 0 && y >= 0 && x < c.Width && y < c.Height && c.DispatchTouchEvent(e.Offset(-c.left, -c.top)))
                    return true;
            }
            return base.DispatchTouchEvent(e);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, NumberFlagDecimal = 0x2000 }
}

namespace Android.Text.Method
{
    public interface IKeyListener { }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        DigitsKeyListener(string accepted) { Accepted = accepted; }

        public string Accepted { get; }

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
}

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
            TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, Resources.DisplayMetrics);
            TextLocale = Resources.Configuration.Locale;
        }

        /// <summary>In pixels.</summary>
        public float TextSize { get; private set; }
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public Java.Util.Locale TextLocale { get; set; }
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public IKeyListener KeyListener { get; set; }
        public InputTypes InputType { get; set; }
        public bool IsSingleLine { get; private set; }

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetSingleLine(bool singleLine) => IsSingleLine = singleLine;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { InputType = InputTypes.ClassText; }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        /// <summary>Children share the length along the orientation by weight (unweighted ones count 1).</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Android sizes unweighted children by measuring and splits only the remaining space
            // by weight; here everything is split. Length 300, weights 1 and 2: 0..100 and
            // 100..300.
            var weights = Enumerable.Range(0, ChildCount).Select(i => GetChildAt(i).LayoutParameters is LayoutParams p && p.Weight > 0 ? p.Weight : 1f).ToArray();
            float total = weights.Sum(), done = 0;
            int length = Orientation == Orientation.Vertical ? b - t : r - l;
            for (int i = 0; i < weights.Length; i++)
            {
                int from = (int)(length * done / total), to = (int)(length * (done += weights[i]) / total);
                if (Orientation == Orientation.Vertical)
                    GetChildAt(i).Layout(0, from, r - l, to);
                else
                    GetChildAt(i).Layout(from, 0, to, b - t);
            }
        }

        public class LayoutParams : ViewGroup.LayoutParams
        {
            public float Weight { get; set; }
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }

        public class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams()
            {
                Width = -1;   // match parent
                Height = -2;  // wrap content
            }
        }
    }

    /// <summary>Builds the framework's child tree: search_bar > [badge, button, search_edit_frame > [search_mag_icon, search_plate > [text]]].</summary>
    public class SearchView : LinearLayout
    {
        internal const int SearchMagIconId = 0x01020000 + 0x249;

        public SearchView(Context context) : base(context)
        {
            var bar = new LinearLayout(context);
            var frame = new LinearLayout(context);
            var plate = new LinearLayout(context);
            AddView(bar);
            bar.AddView(new TextView(context));
            bar.AddView(new ImageView(context));
            bar.AddView(frame);
            frame.AddView(new ImageView(context) { Id = SearchMagIconId });
            frame.AddView(plate);
            plate.AddView(new AutoCompleteTextView(context));
        }
    }
}
