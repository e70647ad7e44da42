// Stand-in for Android.Views.Window (Mono.Android): an activity's window with its flags, status bar colour and decor view.
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            Context = context;
            DecorView = new FrameLayout(context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
        }

        public Context Context { get; }

        /// <summary>The top view of the window; the content view is its child.</summary>
        public View DecorView { get; }

        public WindowManagerFlags Flags { get; private set; }

        public Color StatusBarColor { get; private set; }

        public SoftInput SoftInputMode { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
        }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }

        public void SetContentView(View view)
        {
            var decor = (ViewGroup)DecorView;
            decor.RemoveAllViews();
            view.Parent?.RemoveView(view);
            decor.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }
    }
}
