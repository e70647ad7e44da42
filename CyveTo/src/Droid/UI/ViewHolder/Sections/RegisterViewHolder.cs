/*
 * Binds one row of the registration form in a vertical LinearLayout with an HTML web view, a text
 * field, a split input, a checkbox and a button. All children are created hidden, and the row has
 * an 8 dp top margin. ConfigureItem moves the PropertyChanged subscription to the new item and
 * shows the split input for split-input custom rows. Every non-custom row is left to a new
 * CoreSectionItem built from the row view and the item. Toggle rows also set the checkbox from the
 * item's value, and OnPropertyChanged keeps that checkbox in step afterwards.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Zaldenia.Android.CoreElements.SectionItems;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core;
using CyveTo.Core;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.UI.ViewHolder.Sections
{
    public class RegisterViewHolder : GenericRecyclerViewHolder<SectionItem>
    {
        private LinearLayout _view;
        private Context _context;

        private WebView _html;
        private AppEditText _edit;
        private AppSplitInput _split;
        private AppCheckbox _checkbox;
        private AppButton _button;

        private SectionItem _item;
        private CoreSectionItem _sectionItem;

        /// <summary>
        /// Each child starts Gone and is added once, and the AddView order fixes their
        /// top-to-bottom order in the row.
        /// </summary>
        public RegisterViewHolder (View itemView) : base (itemView)
        {
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            _view.Orientation = Orientation.Vertical;
            _view.SetMarginTop (8.DpToPx ());

            _html = ViewBuilder.CreateView<WebView> (_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _html.Visibility = ViewStates.Gone;
            
            _edit = ViewBuilder.CreateView<AppEditText> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Default);
            _edit.Visibility = ViewStates.Gone;
            
            _split = ViewBuilder.CreateView<AppSplitInput> (_context, ViewBuilder.Match, 40.DpToPx ());
            _split.Visibility = ViewStates.Gone;

            _checkbox = ViewBuilder.CreateView<AppCheckbox> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppCheckbox.Side.Left);
            _checkbox.Visibility = ViewStates.Gone;
            
            _button = ViewBuilder.CreateView<AppButton> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.ForgotPassword);
            _button.Visibility = ViewStates.Gone;

            _view.AddView (_html);
            _view.AddView (_edit);
            _view.AddView (_split);
            _view.AddView (_checkbox);
            _view.AddView (_button);
        }

        public override void ConfigureItem (SectionItem data, int position, int count, int selected, Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
        {
            // A reused holder stops listening to the item it showed before.
            if (_item != null) _item.PropertyChanged -= OnPropertyChanged;
            _item = data;
            // Unsubscribing before subscribing keeps one handler even when the same item is bound
            // twice.
            _item.PropertyChanged -= OnPropertyChanged;
            _item.PropertyChanged += OnPropertyChanged;
            
            switch (_item.Type)
            {
                case SectionItemType.Custom:
                    switch (_item.CustomType)
                    {
                        case CustomSectionItemType.SplitSectionInputItem :
                            // The as cast passes null when the item is not a SplitSectionItem.
                            _split.SetItem (_item as SplitSectionItem);
                            _split.Visibility = ViewStates.Visible;
                            break;
                    }
                    break;
            }
            
            // Custom rows are drawn above. A new CoreSectionItem is made for every other row on
            // each binding.
            if (_item.Type != SectionItemType.Custom)
            {
                _sectionItem = new CoreSectionItem (_view, _item);
            }
            
            if (_item.Type == SectionItemType.Toggle)
            {
                // The value must be null or a boxed bool, because any other type makes the cast
                // throw.
                _checkbox.SetChecked (_item.Value != null && (bool) _item.Value);
            }
        }

        /// <summary>
        /// Only toggle rows react to changes; a null value shows as unchecked.
        /// </summary>
        private void OnPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (_item.Type == SectionItemType.Toggle)
            {
                _checkbox.SetChecked (_item.Value != null && (bool) _item.Value);
            }
        }
    }
}
