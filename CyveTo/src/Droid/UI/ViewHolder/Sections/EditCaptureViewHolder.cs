/*
 * Binds one editable section row of the capture edit screen. A single vertical LinearLayout holds
 * an image, a date-time split, a select field, a text field, a checkbox and a share field, all
 * created hidden in the constructor. On each binding, ConfigureItem hides the custom children,
 * shows the one the item's type calls for, wires click handlers and subscribes to the item's
 * PropertyChanged. Later changes to the item reach OnPropertyChanged, which refreshes the shown
 * child through the activity passed in. Taps are forwarded to the item's OnTapped command.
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
using Zaldenia.Core.BL;
using CyveTo.Core;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.Screens.Captures;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.ViewHolder.Sections
{
	public class EditCaptureViewHolder : GenericRecyclerViewHolder<SectionItem>
	{
		private LinearLayout _view;
		private Context _context;
		/// <summary>
		/// Used only to post change updates onto the UI thread.
		/// </summary>
		private EditActivity _activity;

		private ImageSectionItem _imageItem;
		private AppSplitDateTime _split;
		private AppSelectValue _select;
		private AppEditText _edit;
		private AppCheckbox _checkbox;
		private AppShare _share;

		/// <summary>
		/// The item currently bound. The event handlers read this field when they run, not when
		/// they were attached.
		/// </summary>
		private SectionItem _item;
		private CoreSectionItem _sectionItem;

		/// <summary>
		/// Every child is built once and starts hidden, so a recycled holder never creates views
		/// and binding only decides which child shows. The AddView order fixes their top-to-bottom
		/// order in the row. The image is 250 dp high and the fixed-height children 40 dp, each
		/// with 16 dp of side padding.
		/// </summary>
		public EditCaptureViewHolder (View itemView, EditActivity activity) : base (itemView)
		{
			_view = itemView as LinearLayout;
			_context = _view.Context;
			_activity = activity;
			
			_view.LayoutParameters = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			_view.Orientation = Orientation.Vertical;
			_view.SetMarginBottom (12.DpToPx ());

			_imageItem = ViewBuilder.CreateView<ImageSectionItem> (_context, ViewBuilder.Match, 250.DpToPx ());
			_imageItem.Visibility = ViewStates.Gone;
			
			_split = ViewBuilder.CreateView<AppSplitDateTime> (_context, ViewBuilder.Match, 40.DpToPx ());
			_split.SetPadding (16.DpToPx (), 0);
			_split.Visibility = ViewStates.Gone;
			
			_select = ViewBuilder.CreateView<AppSelectValue> (_context, ViewBuilder.Match, 40.DpToPx ());
			_select.SetPadding (16.DpToPx (), 0);
			_select.Visibility = ViewStates.Gone;
			
			_edit = ViewBuilder.CreateView<AppEditText> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Default);
			_edit.SetPadding (16.DpToPx (), 0);
			_edit.Visibility = ViewStates.Gone;
			
			_checkbox = ViewBuilder.CreateView<AppCheckbox> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppCheckbox.Side.Right);
			_checkbox.SetPaddingLeft(16.DpToPx ());
			_checkbox.Visibility = ViewStates.Gone;
			
			_share = ViewBuilder.CreateView<AppShare> (_context, ViewBuilder.Match, 40.DpToPx ());
			_share.SetPadding (16.DpToPx (), 0);
			_share.Visibility = ViewStates.Gone;
			
			_view.AddView (_imageItem);
			_view.AddView (_split);
			_view.AddView (_select);
			_view.AddView (_edit);
			_view.AddView (_checkbox);
			_view.AddView (_share);
		}

		public override void ConfigureItem (SectionItem data, int position, int count, int selected, Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
		{
			// Unsubscribe before switching so a recycled row does not keep running the select
			// handler for a row that is no longer a select row, nor the change handler of the
			// item it showed before.
			if (_item != null) _item.PropertyChanged -= OnPropertyChanged;
			_item = data;
			
			// The select handler is detached on every binding and attached again only in the
			// select branch, so only select rows react to clicks.
			_select.Click -= OnSelectClick;
			// Removing before adding keeps one subscription per item when the same item is bound
			// twice.
			_item.PropertyChanged -= OnPropertyChanged;
			_item.PropertyChanged += OnPropertyChanged;
			// The custom children of an earlier binding are hidden; the branches below show the
			// one this item needs.
			_imageItem.Visibility = _split.Visibility = _select.Visibility = _share.Visibility = ViewStates.Gone;
			switch (_item.Type)
			{
				case SectionItemType.Metric:
					_edit.SetMetric (_item.Title);
					break;
				
				case SectionItemType.Custom:
					switch (_item.CustomType)
					{
						case CustomSectionItemType.Image :
							_imageItem.SetImage (_item.Value as byte []);
							_imageItem.Command = _item.OnTapped;
							_imageItem.Visibility = ViewStates.Visible;
							break;
						
						case CustomSectionItemType.SplitSectionDateTimeItem :
							_split.SetDateAndTime (_item as SplitSectionItem);
							_split.Visibility = ViewStates.Visible;						
							break;
						
						case CustomSectionItemType.SelectValue :
							_select.Title = _item.Title;
							_select.Value = _item.DisplayValue;
							_select.Click += OnSelectClick;
							_select.Visibility = ViewStates.Visible;
							break;
						
						case CustomSectionItemType.Share :
							_share.Title = _item.Title;
							_share.Value = (_item.Value as BaseListItem)?.ListDisplayTitle;
							// The share handler is removed before it is added, so repeated
							// bindings leave a single subscription.
							_share.Click -= OnShareClick;
							_share.Click += OnShareClick;
							_share.Visibility = ViewStates.Visible;
							break;
					}
					break;
			}

			// Non-custom rows are handed, with the row view, to a new CoreSectionItem on every
			// binding. Custom rows are handled entirely by the switch above.
			if (_item.Type != SectionItemType.Custom)
			{
				_sectionItem = new CoreSectionItem (_view, _item);
			}

			if (_item.Type == SectionItemType.Toggle)
			{
				// A null value counts as unchecked, here and in the change handler.
				_checkbox.SetChecked (_item.Value != null && (bool) _item.Value);
			}
		}

		private void OnShareClick (object sender, EventArgs e)
		{
			// Unlike the select handler, this passes the item itself as the command parameter.
			_item.OnTapped?.Execute (_item);
		}

		private void OnPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// The update is posted through the activity so the views change on the UI thread,
			// whatever thread raised the event. The lambda reads _item when it runs, so it
			// reflects whichever item is bound at that moment.
			_activity.RunOnUiThread (() =>
			{
				switch (_item.Type)
				{
					case SectionItemType.Custom:
						switch (_item.CustomType)
						{
							// Each custom case refreshes only the value its child shows. The
							// select row's title and the click wiring stay as ConfigureItem set
							// them.
							case CustomSectionItemType.Image :
								_imageItem.SetImage (_item.Value as byte []);
								return;
							
							case CustomSectionItemType.SelectValue :
								_select.Value = _item.DisplayValue;
								return;
							
							case CustomSectionItemType.SplitSectionDateTimeItem :
								_split.SetDateAndTime (_item as SplitSectionItem);
								return;
							
							case CustomSectionItemType.Share :
								_share.Value = (_item.Value as BaseListItem)?.ListDisplayTitle;
								break;
						}
						break;
					
					case SectionItemType.Toggle:
						_checkbox.SetChecked (_item.Value != null && (bool) _item.Value);
						break;
				}
			});
		}

		private void OnSelectClick (object sender, EventArgs e)
		{
			// The command runs with no parameter.
			_item.OnTapped?.Execute ();
		}

	}
}
