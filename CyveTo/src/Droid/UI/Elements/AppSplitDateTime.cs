/*
 * Fills the left and right halves of SplitView with tappable text cells for a date and a time.
 * SetDateAndTime binds the first and second entries of a SplitSectionItem, and a tap on a cell
 * runs that entry's OnTapped command.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;

using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.Elements
{
    public class AppSplitDateTime : SplitView
    {
        Button _date;
        Button _time;

        public AppSplitDateTime(Context context) : base(context)
        { 
        }

        protected override void CreateView()
        {
            _date = ViewBuilder.CreateView<Button>(Context, ViewBuilder.Match, ViewBuilder.Match);
            Left.AddView(_date);

            _time = ViewBuilder.CreateView<Button>(Context, ViewBuilder.Match, ViewBuilder.Match);
            Right.AddView(_time);
        }

        public void SetDateAndTime(SplitSectionItem item)
        {
            // A null item leaves the cells as they were.
            if (item == null)
                return;

            // The item must hold at least two SectionItems. Index 0 is shown in the date cell and
            // index 1 in the time cell.
            _date.SetItem(item.SectionItems[0]);
            _time.SetItem(item.SectionItems[1]);
        }

        /// <summary>
        /// Despite its name, this is a TextView styled as a rounded light blue cell.
        /// </summary>
        class Button : TextView
        {
            Context _context;

            SectionItem _item;

            public Button(Context context) : base(context)
            {
                Init(context);
            }

            void Init(Context context)
            {
                _context = context;

                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                Background = Drawables.ButtonBackground(Colors.Blue5);

                this.SetSize(16);
                this.SetFont(Fonts.Regular);
                // The text color stays at 50% blue whether the cell shows a real value or the
                // placeholder.
                this.SetTextColor(Colors.Blue50);
                this.SetPadding(ViewExtensions.DpToPx(16), 0);
                Gravity = GravityFlags.CenterVertical;

                // Detaching before attaching keeps a single handler.
                Click -= OnClick;
                Click += OnClick;
            }

            void OnClick(object sender, EventArgs e)
            {
                // Does nothing until SetItem has run or while the item has no OnTapped command.
                _item?.OnTapped?.Execute();
            }

            public void SetItem(SectionItem item)
            {
                _item = item;

                // The text comes from DisplayValue, then from Value if it is a string, then from
                // Placeholder. For example, a null DisplayValue with a non-string Value shows the
                // placeholder.
                Text = _item.DisplayValue ?? _item.Value as string ?? _item.Placeholder;
            }
        }
    }
}
