/*
 * Binds one row of a filter list in a vertical LinearLayout that holds a checkbox, a list picker,
 * a date-time split, a button and a bottom divider, all created hidden. ConfigureItem moves the
 * PropertyChanged subscription to the new item, fills and shows the child that the item's type
 * needs, and places the divider by position. OnPropertyChanged repeats the same fill for list,
 * toggle and split rows whenever the item changes, so the row tracks the item without a rebind.
 * Taps on the list picker run the item's OnTapped command.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.SectionItems;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core;
using CyveTo.Core;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.ViewHolder.Sections
{
	public class FilterViewHolder : GenericRecyclerViewHolder<SectionItem>
	{
		private LinearLayout _view;
		private Context _context;

		private AppCheckbox _checkBox;
		private FishFilterView _fishType;
		private AppSplitDateTime _split;
		private AppButton _button;
		private AppDivider _divider;
		
		private SectionItem _item;
		private CoreSectionItem _sectionItem;

		public FilterViewHolder (View itemView) : base (itemView)
		{
			_view = itemView as LinearLayout;
			_context = _view.Context;

			_view.LayoutParameters = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			_view.Orientation = Orientation.Vertical;

			_checkBox = ViewBuilder.CreateView<AppCheckbox> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppCheckbox.Side.Left);
			_checkBox.Visibility = ViewStates.Gone;

			_fishType = ViewBuilder.CreateView<FishFilterView> (_context, ViewBuilder.Match, 40.DpToPx ());
			_fishType.Visibility = ViewStates.Gone;
			_fishType.SetMargins (16.DpToPx (), 8.DpToPx ());
				
			_split = ViewBuilder.CreateView<AppSplitDateTime> (_context, ViewBuilder.Match, 40.DpToPx ());
			_split.Visibility = ViewStates.Gone;
			_split.SetMargins (16.DpToPx (), 8.DpToPx ());
			
			_button = ViewBuilder.CreateView<AppButton> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
			_button.SetMargins (16.DpToPx ());
			_button.Visibility = ViewStates.Gone;
			
			_view.AddView (_checkBox);
			_view.AddView (_fishType);
			_view.AddView (_split);
			_view.AddView (_button);

			// The divider is added last so it sits under the row's content. It is 1 dp high and
			// drawn in Blue5.
			_divider = ViewBuilder.CreateView<AppDivider> (_context, ViewBuilder.Match, 1.DpToPx (), Colors.Blue5);
			_divider.Visibility = ViewStates.Gone;
			_view.AddView (_divider);
		}

		public override void ConfigureItem (SectionItem data, int position, int count, int selected, Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
		{
			// The old item is released first, and the new one is unsubscribed before it is
			// subscribed. Each item therefore has at most one handler from this holder, even when
			// it is bound twice in a row.
			if (_item != null) _item.PropertyChanged -= OnPropertyChanged;
			_item = data;
			_item.PropertyChanged -= OnPropertyChanged;
			_item.PropertyChanged += OnPropertyChanged;

			switch (_item.Type)
			{
				case SectionItemType.List :
					// A value whose text is null, empty or whitespace counts as unset. In that
					// case the placeholder shows in the lighter Blue50 instead of the value in
					// Blue.
					if (!string.IsNullOrWhiteSpace (_item.Value?.ToString ()))
					{
						_fishType.Text = _item.Value.ToString ();
						_fishType.SetTextColor (Colors.Blue);
					}
					else
					{
						_fishType.Text = _item.Placeholder;
						_fishType.SetTextColor (Colors.Blue50);
					}

					_fishType.Click -= OnFishTypeClick;
					_fishType.Click += OnFishTypeClick;
					// A hidden item collapses its picker with Gone, so the picker takes no space
					// in the list.
					_fishType.Visibility = _item.IsVisible ? ViewStates.Visible : ViewStates.Gone;
					break;
				
				case SectionItemType.Custom :
					switch (_item.CustomType)
					{
						case CustomSectionItemType.SplitSectionDateTimeItem :
							_split.SetDateAndTime (_item as SplitSectionItem);
							_split.Visibility = _item.IsVisible ? ViewStates.Visible : ViewStates.Gone;
							break;
					}
					break;
			}

			// List and custom rows are drawn above. Only other types go to a new CoreSectionItem
			// along with the row view.
			if (_item.Type != SectionItemType.Custom && _item.Type != SectionItemType.List)
			{
				_sectionItem = new CoreSectionItem (_view, _item);
			}

			if (_item.Type == SectionItemType.Toggle)
			{
				_checkBox.SetChecked (_item.Value != null && (bool) _item.Value);
			}

			// The divider sits between rows; the first and last rows and position 3 get none. For
			// example, with 6 rows, dividers appear on rows 1, 2 and 4.
			if (position != count - 1 && position != 0 && position != 3)
			{
				_divider.Visibility = ViewStates.Visible;
			}
			else
			{
				_divider.Visibility = ViewStates.Gone;
			}
		}

		private void OnFishTypeClick (object sender, EventArgs e)
		{
			_item.OnTapped?.Execute ();
		}

		/// <summary>
		/// Mirrors the fills in ConfigureItem for toggle, list and split rows. The click wiring and
		/// the divider stay as the last binding left them.
		/// </summary>
		private void OnPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			switch (_item.Type)
			{
				case SectionItemType.Toggle:
					_checkBox.SetChecked (_item.Value != null && (bool) _item.Value);
					break;
				
				case SectionItemType.List:
					if (!string.IsNullOrWhiteSpace (_item.Value?.ToString ()))
					{
						_fishType.Text = _item.Value.ToString ();
						_fishType.SetTextColor (Colors.Blue);
					}
					else
					{
						_fishType.Text = _item.Placeholder;
						_fishType.SetTextColor (Colors.Blue50);
					}
					_fishType.Visibility = _item.IsVisible ? ViewStates.Visible : ViewStates.Gone;
					break;
				
				case SectionItemType.Custom:
					switch (_item.CustomType)
					{
						case CustomSectionItemType.SplitSectionDateTimeItem :
							_split.SetDateAndTime (_item as SplitSectionItem);
							_split.Visibility = _item.IsVisible ? ViewStates.Visible : ViewStates.Gone;
							break;
					}
					break;
			}
		}
	}
}
