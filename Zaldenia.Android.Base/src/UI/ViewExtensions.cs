/*
 * Edits the layout parameters of views built in code. Each setter reads the current parameters and
 * converts them, when needed, to the type it must change. It then assigns them back to the view,
 * so width, height and margins survive a conversion. Padding helpers change the view itself and
 * need no layout parameters.
 */
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Extensions;
using Zaldenia.Android.UI.ViewProperties;

namespace Zaldenia.Android.UI
{
    /// <summary>
    /// Size, margin, padding and placement helpers for views built in code.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// Converts dp to px with the display density of the application context.
        /// </summary>
        public static int DpToPx(this int dp)
        {
            return DisplayDensity.Instance.DpToPx(dp);
        }

        /// <summary>
        /// Call after AddView into a LinearLayout.
        /// </summary>
        public static void SetWeight(this View view, float weight)
        {
            // Reuses LinearLayout parameters in place; any other kind is replaced by a copy with
            // the same size and margins.
            var layoutParams = LinearParams(view);
            layoutParams.Weight = weight;
            // Assigning back is needed for a converted copy, and also makes the view lay out
            // again.
            view.LayoutParameters = layoutParams;
        }

        public static void SetMargins(this View view, int all)
        {
            // Resolves to the four-value overload below, since View has no SetMargins of its own.
            view.SetMargins(all, all, all, all);
        }

        public static void SetMargins(this View view, int horizontal, int vertical)
        {
            view.SetMargins(horizontal, vertical, horizontal, vertical);
        }

        public static void SetMargins(this View view, int left, int top, int right, int bottom)
        {
            // Keeps any existing margin parameters, such as RelativeLayout ones, and converts only
            // when the view has none or only plain ViewGroup ones.
            var layoutParams = MarginParams(view);
            layoutParams.SetMargins(left, top, right, bottom);
            view.LayoutParameters = layoutParams;
        }

        public static void SetMarginTop(this View view, int px)
        {
            // Rewrites all four margins with only the top replaced; the other single-side setters
            // work the same way.
            var p = MarginParams(view);
            view.SetMargins(p.LeftMargin, px, p.RightMargin, p.BottomMargin);
        }

        public static void SetMarginBottom(this View view, int px)
        {
            var p = MarginParams(view);
            view.SetMargins(p.LeftMargin, p.TopMargin, p.RightMargin, px);
        }

        public static void SetMarginLeft(this View view, int px)
        {
            var p = MarginParams(view);
            view.SetMargins(px, p.TopMargin, p.RightMargin, p.BottomMargin);
        }

        public static void SetMarginRight(this View view, int px)
        {
            var p = MarginParams(view);
            view.SetMargins(p.LeftMargin, p.TopMargin, px, p.BottomMargin);
        }

        public static void SetPadding(this View view, int all)
        {
            // Calls View.SetPadding with four values; instance methods take precedence over this
            // extension.
            view.SetPadding(all, all, all, all);
        }

        public static void SetPadding(this View view, int horizontal, int vertical)
        {
            view.SetPadding(horizontal, vertical, horizontal, vertical);
        }

        public static void SetPaddingLeft(this View view, int px)
        {
            // Keeps the other three paddings as they are; for example, 8, 4, 8, 4 with px 16
            // becomes 16, 4, 8, 4.
            view.SetPadding(px, view.PaddingTop, view.PaddingRight, view.PaddingBottom);
        }

        public static void SetPaddingTop(this View view, int px)
        {
            view.SetPadding(view.PaddingLeft, px, view.PaddingRight, view.PaddingBottom);
        }

        /// <summary>
        /// Call after AddView into a RelativeLayout.
        /// </summary>
        public static void AlignToParent(this View view, XAlign x = XAlign.Left, YAlign y = YAlign.Center)
        {
            var layoutParams = RelativeParams(view);

            // Center maps to CenterHorizontal and CenterVertical; rules already on reused
            // RelativeLayout parameters stay, so a second call adds to the first.
            layoutParams.AddRule(x == XAlign.Left ? LayoutRules.AlignParentLeft : x == XAlign.Right ? LayoutRules.AlignParentRight : LayoutRules.CenterHorizontal);
            layoutParams.AddRule(y == YAlign.Top ? LayoutRules.AlignParentTop : y == YAlign.Bottom ? LayoutRules.AlignParentBottom : LayoutRules.CenterVertical);

            view.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Call after AddView into a RelativeLayout.
        /// </summary>
        public static void CenterInParent(this View view)
        {
            var layoutParams = RelativeParams(view);
            layoutParams.AddRule(LayoutRules.CenterInParent);
            view.LayoutParameters = layoutParams;
        }

        private static ViewGroup.MarginLayoutParams MarginParams(View view)
        {
            // Any margin-capable parameters qualify; without them a LinearLayout copy is made.
            return view.LayoutParameters as ViewGroup.MarginLayoutParams ?? LinearParams(view);
        }

        private static LinearLayout.LayoutParams LinearParams(View view)
        {
            if (view.LayoutParameters is LinearLayout.LayoutParams linear)
            {
                return linear;
            }

            var source = view.LayoutParameters;
            // With no parameters at all, the copy wraps both ways.
            var layoutParams = new LinearLayout.LayoutParams(source?.Width ?? ViewBuilder.Wrap, source?.Height ?? ViewBuilder.Wrap);
            CopyMargins(source as ViewGroup.MarginLayoutParams, layoutParams);
            return layoutParams;
        }

        private static RelativeLayout.LayoutParams RelativeParams(View view)
        {
            if (view.LayoutParameters is RelativeLayout.LayoutParams relative)
            {
                return relative;
            }

            var source = view.LayoutParameters;
            var layoutParams = new RelativeLayout.LayoutParams(source?.Width ?? ViewBuilder.Wrap, source?.Height ?? ViewBuilder.Wrap);
            CopyMargins(source as ViewGroup.MarginLayoutParams, layoutParams);
            return layoutParams;
        }

        private static void CopyMargins(ViewGroup.MarginLayoutParams source, ViewGroup.MarginLayoutParams target)
        {
            // Non-margin or absent source parameters leave the new margins at zero.
            if (source != null)
            {
                target.SetMargins(source.LeftMargin, source.TopMargin, source.RightMargin, source.BottomMargin);
            }
        }
    }
}
