// Stand-in for Android.Widget.LinearLayout, RelativeLayout and FrameLayout (Mono.Android): layouts that keep their settings and convert their children's layout parameters.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// The attribute set is ignored here, as in the next constructor; Android reads
        /// orientation, gravity and other XML attributes from it.
        /// </summary>
        public LinearLayout(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        public virtual Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; private set; } = GravityFlags.Top | GravityFlags.Start;

        public virtual void SetGravity(GravityFlags gravity)
        {
            // Stored as given; Android adds Start when no horizontal gravity is set and Top when
            // no vertical one is, so CenterVertical reads back as CenterVertical | Start there.
            Gravity = gravity;
        }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal
                ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) =>
            p is MarginLayoutParams margins ? new LayoutParams(margins) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(MarginLayoutParams source) : base(source)
            {
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public GravityFlags Gravity { get; private set; } = GravityFlags.Top | GravityFlags.Start;

        public virtual void SetGravity(GravityFlags gravity)
        {
            // Also stored as given, without the Start and Top defaults Android adds.
            Gravity = gravity;
        }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) =>
            p is MarginLayoutParams margins ? new LayoutParams(margins) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            const int True = -1;
            /// <summary>
            /// Has 16 slots, so a verb cast from 16 or more throws IndexOutOfRangeException here;
            /// Android keeps 22 rules, including the start and end ones.
            /// </summary>
            readonly int[] rules = new int[16];

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(MarginLayoutParams source) : base(source)
            {
            }

            public void AddRule(LayoutRules verb)
            {
                AddRule(verb, True);
            }

            public void AddRule(LayoutRules verb, int subject)
            {
                rules[(int)verb] = subject;
            }

            public void RemoveRule(LayoutRules verb)
            {
                rules[(int)verb] = 0;
            }

            /// <summary>Per LayoutRules value: 0 unset, -1 set, else the anchor view id.</summary>
            public int[] GetRules() => rules;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) =>
            p is MarginLayoutParams margins ? new LayoutParams(margins) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(MarginLayoutParams source) : base(source)
            {
            }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }
}
