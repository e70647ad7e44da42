// Stand-in for Android.Views.ViewGroup (Mono.Android): children in order, each knowing its parent, and layout parameters.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public abstract class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new System.InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (!CheckLayoutParams(@params))
            {
                @params = GenerateLayoutParams(@params);
            }
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end appends here; Android throws IndexOutOfBoundsException for it.
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
            {
                child.Parent = null;
            }
            children.Clear();
        }

        /// <summary>
        /// Nothing calls this here, because touches are not passed on to children; Android's
        /// ViewGroup asks this first and then dispatches to the child under the pointer.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public MarginLayoutParams(MarginLayoutParams source) : base(source)
            {
                SetMargins(source.LeftMargin, source.TopMargin, source.RightMargin, source.BottomMargin);
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
