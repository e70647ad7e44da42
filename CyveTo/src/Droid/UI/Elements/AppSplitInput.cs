/*
 * Places two Default-style AppEditText fields in the halves of SplitView and binds them to the
 * first and second entries of a SplitSectionItem. SetItem copies each entry's placeholder and
 * value into its field, and typing writes the text back into that entry's Value.
 */
using Android.Content;

using Zaldenia.Android.UI;

using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.Elements
{
    public class AppSplitInput : SplitView
    {
        AppEditText _left;
        AppEditText _right;

        /// <summary>
        /// Must be set by SetItem before any text change, because both handlers index it without a
        /// null check.
        /// </summary>
        SplitSectionItem _item;

        public AppSplitInput(Context context) : base(context)
        {
        }

        protected override void CreateView()
        {
            _left = ViewBuilder.CreateView<AppEditText>(Context, ViewBuilder.Match, ViewBuilder.Match, AppEditText.EditType.Default);
            // Detaching before attaching keeps a single handler per field.
            _left.OnTextChanged -= OnLeftChanged;
            _left.OnTextChanged += OnLeftChanged;

            _right = ViewBuilder.CreateView<AppEditText>(Context, ViewBuilder.Match, ViewBuilder.Match, AppEditText.EditType.Default);
            _right.OnTextChanged -= OnRightChanged;
            _right.OnTextChanged += OnRightChanged;

            Left.AddView(_left);
            Right.AddView(_right);
        }

        void OnLeftChanged(object sender, string e)
        {
            // Compares against the value's string form and writes only when they differ. After a
            // real edit, Value holds a string even if it started as another type.
            if(e != _item.SectionItems[0].Value?.ToString())
            {
                _item.SectionItems[0].Value = e;
            }
        }

        void OnRightChanged(object sender, string e)
        {
            if (e != _item.SectionItems[1].Value?.ToString())
            {
                _item.SectionItems[1].Value = e;
            }
        }

        /// <summary>
        /// _item is assigned before the fields are filled, so any change event raised while the
        /// text is set already writes into the new item.
        /// </summary>
        public void SetItem(SplitSectionItem item)
        {
            _item = item;

            var left = _item.SectionItems[0];

            _left.Hint = left.Placeholder;
            // A null Value gives the field null text.
            _left.Text = left.Value?.ToString();

            var right = _item.SectionItems[1];

            _right.Hint = right.Placeholder;
            _right.Text = right.Value?.ToString();
        }
    }
}
