/*
 * Binds one SectionItem of a RecyclerView list to a vertical LinearLayout holding five child
 * views: an image, a text edit, a split input, a share row and a checkbox, all created hidden in
 * the constructor. ConfigureItem shows the child that matches the item's Type and CustomType. It
 * also subscribes to the item's PropertyChanged, so later value changes of switch, image and share
 * items reach the shown child on the UI thread. Non-custom item types are handed to a
 * CoreSectionItem built over the whole layout. The share row's click runs the item's OnTapped
 * command with the item itself.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.CoreElements.SectionItems;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using CyveTo.Core;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.ViewHolder.Sections
{
    public class EditProfileViewHolder : GenericRecyclerViewHolder<SectionItem>
    {
        LinearLayout _view;
        Context _context;
        MainActivity _activity;
        ImageSectionItem _imageItem;
        AppEditText _edit;
        AppSplitInput _split;
        AppShare _share;
        AppCheckbox _checkbox;
        /// <summary>
        /// The item currently bound, kept so the next ConfigureItem can unsubscribe from it and so
        /// the handlers read its current Type and Value.
        /// </summary>
        SectionItem _item;
        /// <summary>
        /// Rebuilt on each binding of a non-custom item and given the whole layout, not a single
        /// child.
        /// </summary>
        CoreSectionItem _sectionItem;

        public EditProfileViewHolder(View itemView, MainActivity activity) : base(itemView)
        {
            // The item view must be a LinearLayout; any other view makes the cast yield null, and
            // the next line then throws.
            _view = itemView as LinearLayout;
            _context = _view.Context;
            _activity = activity;
            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            _view.Orientation = Orientation.Vertical;
            _view.SetMarginBottom(12.DpToPx());

            // The image child is 250 dp tall and the split and share rows are 40 dp, while the
            // edit and checkbox wrap their content.
            _imageItem = ViewBuilder.CreateView<ImageSectionItem>(_context, ViewBuilder.Match, 250.DpToPx());
            _imageItem.Visibility = ViewStates.Gone;

            _edit = ViewBuilder.CreateView<AppEditText>(_context, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Default);
            _edit.SetPadding(16.DpToPx(), 0);
            _edit.Visibility = ViewStates.Gone;

            _split = ViewBuilder.CreateView<AppSplitInput>(_context, ViewBuilder.Match, 40.DpToPx());
            _split.SetPadding(16.DpToPx(), 0);
            _split.Visibility = ViewStates.Gone;

            _share = ViewBuilder.CreateView<AppShare>(_context, ViewBuilder.Match, 40.DpToPx());
            _share.SetPadding(16.DpToPx(), 0);
            _share.Visibility = ViewStates.Gone;

            _checkbox = ViewBuilder.CreateView<AppCheckbox>(_context, ViewBuilder.Match, ViewBuilder.Wrap, AppCheckbox.Side.Right);
            _checkbox.SetPaddingLeft(16.DpToPx());
            _checkbox.Visibility = ViewStates.Gone;

            // The add order fixes the vertical order, and children set to Gone take no space, so
            // only the shown child takes part in layout.
            _view.AddView(_imageItem);
            _view.AddView(_edit);
            _view.AddView(_split);
            _view.AddView(_share);
            _view.AddView(_checkbox);
        }

        public override void ConfigureItem(SectionItem data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            // A reused holder stops listening to the item it showed before.
            if (_item != null) _item.PropertyChanged -= OnPropertyChanged;
            _item = data;
            // Removing before adding keeps the handler attached only once when the same item is
            // bound to this holder again.
            _item.PropertyChanged -= OnPropertyChanged;
            _item.PropertyChanged += OnPropertyChanged;
            // The custom children of an earlier binding are hidden; the branches below show the
            // one this item needs.
            _imageItem.Visibility = _split.Visibility = _share.Visibility = ViewStates.Gone;

            switch (_item.Type)
            {
                case SectionItemType.CustomType:
                    switch (_item.CustomType)
                    {
                        case CustomSectionItemType.Image:
                            // Value should be a byte array; any other value becomes null through
                            // the as cast.
                            _imageItem.SetImage(_item.Value as byte[]);
                            _imageItem.Command = _item.OnTapped;
                            _imageItem.Visibility = ViewStates.Visible;
                            break;
                        case CustomSectionItemType.SplitSectionInputItem:
                            // The cast yields null when the item is not a SplitSectionItem.
                            _split.SetItem(_item as SplitSectionItem);
                            _split.Visibility = ViewStates.Visible;
                            break;
                        case CustomSectionItemType.Share:
                            _share.Title = _item.Title;
                            // Shows the chosen list item's display title; a null Value, or one
                            // that is not a BaseListItem, gives a null row value.
                            _share.Value = (_item.Value as BaseListItem)?.ListDisplayTitle;
                            // Detaching first stops repeated bindings from stacking click handlers
                            // on the share row.
                            _share.Click -= OnShareClick;
                            _share.Click += OnShareClick;
                            _share.Visibility = ViewStates.Visible;
                            break;
                    }
                    break;
            }

            // Every non-custom type, Switch included, gets a new CoreSectionItem over the layout
            // on each binding.
            if (_item.Type != SectionItemType.CustomType)
            {
                _sectionItem = new CoreSectionItem(_view, _item);
            }

            if (_item.Type == SectionItemType.Switch)
            {
                // A non-null Value must be a boxed bool; any other type throws
                // InvalidCastException in the unboxing cast.
                _checkbox.SetChecked(_item.Value != null && (bool)_item.Value);
            }
        }

        private void OnShareClick(object sender, EventArgs e)
        {
            // When OnTapped is null, the click does nothing.
            _item.OnTapped?.Execute<SectionItem>(_item);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may be raised on any thread, so the views are touched only inside
            // RunOnUiThread.
            _activity.RunOnUiThread(() =>
            {
                // _item is read when the action runs, not when the event fired, and every property
                // change re-reads the value whatever e.PropertyName holds.
                switch (_item.Type)
                {
                    case SectionItemType.Switch:
                        // As in ConfigureItem, a null switch value shows as unchecked.
                        _checkbox.SetChecked(_item.Value != null && (bool)_item.Value);
                        break;
                    case SectionItemType.CustomType:
                        switch (_item.CustomType)
                        {
                            // Only image and share values are re-read here; split items are not
                            // refreshed on change.
                            case CustomSectionItemType.Image:
                                _imageItem.SetImage(_item.Value as byte[]);
                                break;
                            case CustomSectionItemType.Share:
                                _share.Value = (_item.Value as BaseListItem)?.ListDisplayTitle;
                                break;
                        }
                        break;
                }
            });
        }
    }
}
