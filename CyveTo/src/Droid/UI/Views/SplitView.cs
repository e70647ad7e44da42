/*
 * Base for two-column layouts: two equally weighted columns with a fixed gap between them, which
 * subclasses fill in CreateView.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using static Zaldenia.Android.UI.ViewBuilder;
using View = Android.Views.View;

namespace CyveTo.Droid.UI.Views
{
    
    public abstract class SplitView : LinearLayout
    {

        protected Context Context;

        protected int SpaceMiddle { get; set; } = 16.DpToPx();
        
        protected LinearLayout Left;
        protected LinearLayout Right;
        
        protected SplitView(Context context) : base(context)
        {
            Context = context;
            Init();
        }

        public virtual void Init()
        {
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            Orientation = Orientation.Horizontal;
            
            // Zero width plus weight 1 on each column splits the width left after the gap equally;
            // for example, 400px with a 48px gap gives 176px per column.
            Left = Context.CreateView<LinearLayout>(0, Match);
            Right = Context.CreateView<LinearLayout>(0, Match);
            
            AddView(Left);
            Left.SetWeight(1f);
            AddView(Context.CreateView<View>(SpaceMiddle, Match));
            AddView(Right);
            Right.SetWeight(1f);

            // This runs from the base constructor, so subclass constructor bodies have not yet run
            // when CreateView executes.
            CreateView();
        }

        protected abstract void CreateView();
        
    }
}
