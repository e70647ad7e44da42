using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.UI
{
    /// <summary>
    /// Creates views in code with their layout size set.
    /// </summary>
    public static class ViewBuilder
    {
        public const int Match = ViewGroup.LayoutParams.MatchParent;
        public const int Wrap = ViewGroup.LayoutParams.WrapContent;

        /// <summary>
        /// Keeps the layout size the view's constructor set; otherwise wraps both ways.
        /// </summary>
        public static T CreateView<T>(this Context context) where T : View
        {
            var view = Create<T>(context);
            view.LayoutParameters = view.LayoutParameters ?? new LinearLayout.LayoutParams(Wrap, Wrap);
            return view;
        }

        public static T CreateView<T>(this Context context, int width) where T : View
        {
            return CreateView<T>(context, width, Wrap);
        }

        /// <summary>
        /// Extra arguments follow the context in the view's constructor. The layout size is a
        /// LinearLayout one, so margins set before AddView survive.
        /// </summary>
        public static T CreateView<T>(this Context context, int width, int height, params object[] args) where T : View
        {
            var view = Create<T>(context, args);
            view.LayoutParameters = new LinearLayout.LayoutParams(width, height);
            return view;
        }

        private static T Create<T>(Context context, params object[] args)
        {
            var all = new object[] { context }.Concat(args ?? new object[] { null }).ToArray();

            return (T)Activator.CreateInstance(typeof(T),
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance | BindingFlags.OptionalParamBinding,
                null, all, null);
        }
    }
}
