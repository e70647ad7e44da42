// Stand-in for Android.Views.View (Mono.Android): a view that holds its state and fires its listeners; nothing is drawn.
using System;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        static int lastId = 0x00ffffff;
        ViewTreeObserver viewTreeObserver;
        IOnTouchListener touchListener;
        EventHandler click;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual int Id { get; set; } = -1;

        /// <summary>
        /// Ids here count up from 0x01000000; Android's generated ids run from 1 and stay at or
        /// below 0x00FFFFFF.
        /// </summary>
        public static int GenerateViewId() => Interlocked.Increment(ref lastId);

        /// <summary>The view group this view was added to.</summary>
        public ViewGroup Parent { get; internal set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual bool Enabled { get; set; } = true;

        /// <summary>Set by the code, or by adding a click listener, as Android does.</summary>
        public virtual bool Clickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual float Alpha { get; set; } = 1;

        public virtual float TranslationY { get; set; }

        public virtual Drawable Background { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int MinimumHeight { get; private set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public bool VerticalFadingEdgeEnabled { get; set; }

        /// <summary>The laid-out size: nothing is measured, so a fixed size in the layout parameters, the parent's for match-parent (the display's at the top), or 0.</summary>
        public int Width => Size(LayoutParameters?.Width, Parent?.Width, Resources.Instance.DisplayMetrics.WidthPixels);

        public int Height => Math.Max(Size(LayoutParameters?.Height, Parent?.Height, Resources.Instance.DisplayMetrics.HeightPixels), MinimumHeight);

        public int MeasuredHeight => Height;

        /// <summary>
        /// Always null here; Android gives null only while the view is not attached to a window.
        /// </summary>
        public IBinder WindowToken => null;

        static int Size(int? size, int? parent, int display) => size == ViewGroup.LayoutParams.MatchParent ? parent ?? display : Math.Max(size ?? 0, 0);

        public ViewTreeObserver ViewTreeObserver => viewTreeObserver ?? (viewTreeObserver = new ViewTreeObserver());

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove => click -= value;
        }

        public event EventHandler<TouchEventArgs> Touch;

        public virtual void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumHeight(int minHeight)
        {
            MinimumHeight = minHeight;
        }

        /// <summary>
        /// Stores y straight into TranslationY, as if the view's top were 0; Android subtracts the
        /// laid-out top first.
        /// </summary>
        public void SetY(float y)
        {
            TranslationY = y;
        }

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            touchListener = listener;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        /// <summary>Runs the click listeners, as a tap does.</summary>
        public virtual bool PerformClick()
        {
            var handler = click;
            handler?.Invoke(this, EventArgs.Empty);
            return handler != null;
        }

        /// <summary>Hands a touch to the touch listener and the Touch event, then to OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
            {
                return true;
            }
            var touch = Touch;
            if (Enabled && touch != null)
            {
                var args = new TouchEventArgs(true, e);
                touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>A tap that ends here runs the click listeners when the view is clickable.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable)
            {
                return false;
            }
            // An Up alone clicks here, with no earlier Down and no check that the pointer stayed
            // inside; Android clicks only a view left pressed by a Down.
            if (Enabled && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }
            return true;
        }

        /// <summary>
        /// Always false here; Android checks the scroll offset against the content's range.
        /// </summary>
        public virtual bool CanScrollVertically(int direction) => false;

        public virtual void Invalidate()
        {
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }
}
