/*
 * Shows a profile screen with an avatar header (full name and catch count), a four-column paged
 * grid of captures, a load-more spinner, a no-data message and an optional add button.
 * CustomizeView builds these widgets, mostly hidden. DataLoaded fills them through GetData and
 * subscribes to the view model's collection, property and image events, removing each handler
 * first so it stays single. Every view-model callback runs its UI work through
 * Activity.RunOnUiThread. _items is the list the adapter displays.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid.UI.Elements;
using Zaldenia.Android.Lists.UI.States;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using Color = Android.Graphics.Color;
using Orientation = Android.Widget.Orientation;

namespace CyveTo.Droid.Screens.Fragments
{
	[ViewType(typeof(DetailViewModel))]
	public class UserFragment : Base.AppFragment<DetailViewModel>
	{
		private LinearLayout _view;

		private AppAvatarHeader _avatar;
		private RefreshableRecyclerView _list;
		private GenericRecyclerViewAdapter<Capture, CaptureThumbViewHolder> _adapter;
		private CircleProgressView _loader;
		private AppNoData _noData;
		private AppButton _add;

		/// <summary>
		/// GetData and an Items property change replace this list wholesale, while
		/// collection-change events append to it.
		/// </summary>
		private List<Capture> _items = new List<Capture>();
		
		public override void CustomizeView()
		{
			_view = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Match);
			_view.Orientation = Orientation.Vertical;
			_view.SetGravity(GravityFlags.CenterHorizontal);
            
            _avatar = ViewBuilder.CreateView<AppAvatarHeader>(Context, ViewBuilder.Match, ViewBuilder.Wrap, true, null);

			// Height 0, together with the weight of 1 set after it is added, lets the grid take
			// all vertical space the header, spinner, message and button leave.
			_list = ViewBuilder.CreateView<RefreshableRecyclerView>(Context, ViewBuilder.Match, 0);
			_list.SetColorSchemeColors(Colors.Green, Colors.Blue, Colors.Blue5);
			_list.Visibility = ViewStates.Gone;
			// With 1dp passed in, each cell gets a 1dp gap on its left, right and bottom.
			_list.List.AddItemDecoration(new Decoration(ViewExtensions.DpToPx(1)));
			_list.List.SetLayoutManager(new GridLayoutManager(Context, 4));
			_list.DoRefresh -= OnRefresh;
			_list.DoRefresh += OnRefresh;
			_list.DoLoadMore -= OnLoadMore;
			_list.DoLoadMore += OnLoadMore;

			_loader = ViewBuilder.CreateView<CircleProgressView>(Context, ViewExtensions.DpToPx(30), ViewExtensions.DpToPx(30));
			_loader.Visibility = ViewStates.Gone;
			_loader.SetMargins(0, ViewExtensions.DpToPx(16));
			_loader.SetThickness(2);
			_loader.SetColor(Colors.Blue);

			_noData = ViewBuilder.CreateView<AppNoData>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_noData.SetMarginTop(ViewExtensions.DpToPx(16));
			_noData.Visibility = ViewStates.Gone;

			_view.AddView(_avatar);
			_view.AddView(_list);
			_list.SetWeight(1.0f);
			_view.AddView(_loader);
			_view.AddView(_noData);

			_add = ViewBuilder.CreateView<AppButton>(Context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.AddCatch);
			_add.SetMargins(ViewExtensions.DpToPx(40), 0, ViewExtensions.DpToPx(40), ViewExtensions.DpToPx(20));
			_add.Visibility = ViewStates.Gone;
			
			_view.AddView(_add);
			_add.AlignToParent(Zaldenia.Android.UI.ViewProperties.XAlign.Right, Zaldenia.Android.UI.ViewProperties.YAlign.Bottom);

			View.AddView(_view);
		}

        /// <summary>
        /// Pull-to-refresh only stops the refresh indicator; no data is reloaded.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
			_list.Refreshing = false;
		}

		private void OnLoadMore(object sender, EventArgs e)
		{
			// The spinner shows only while pages remain: Page 2 of TotalPages 3 shows it, Page 3
			// of 3 hides it.
			_loader.Visibility = ViewModel.Items.Page == ViewModel.Items.TotalPages ? ViewStates.Gone : ViewStates.Visible;
			ViewModel.C_LoadMore?.Execute();
		}

        /// <summary>
        /// Only added Capture items are appended to _items; removals are not applied. Afterwards
        /// the whole adapter is redrawn, the spinner is hidden and IsLoading is cleared.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                if (e.NewItems != null)
                {
                    _items.AddRange(e.NewItems.OfType<Capture>());
                }

                _loader.Visibility = ViewStates.Gone;
                _adapter?.SetListItems(_items);
                _adapter?.NotifyDataSetChanged();
                _list.IsLoading = false;
            });
        }
        
        /// <summary>
        /// Swaps in the given view model and runs the normal load path, which refills the widgets
        /// and subscribes to the new model's events.
        /// </summary>
        public void DoDataLoaded(DetailViewModel viewModel)
        {
            ViewModel = viewModel;
            DataLoaded();
        }

		/// <summary>
		/// A reload only refreshes the widgets; event subscriptions made in DataLoaded are left as
		/// they are.
		/// </summary>
		protected override void DataReloaded()
		{
			base.DataReloaded();
			GetData();
		}

		private void GetData()
		{
			Activity?.RunOnUiThread(() =>
			{
				_avatar.Title = ViewModel.CurrentItem.FullName;
				_avatar.Subtitle = ViewModel.D_TotalCatches;

				_noData.Text = ViewModel.T_NoData;

				// With items, the grid is shown and the adapter is created once, then reused on
				// later calls. Without items, the grid is hidden and the message shown.
				if (ViewModel.HasItems)
				{
					// ToList copies the items, so later appends to _items leave the view model's
					// collection untouched.
					_items = ViewModel.Items.ToList();

					_list.Visibility = ViewStates.Visible;
					_noData.Visibility = ViewStates.Gone;

					if (_adapter == null)
					{
						_adapter = new GenericRecyclerViewAdapter<Capture, CaptureThumbViewHolder>(_items, x => new CaptureThumbViewHolder(x));
						_list.SetAdapter(_adapter);
					}
					else
                    {
                        _adapter.SetListItems(_items);
                        _adapter.NotifyDataSetChanged();
					}

					// This runs on every GetData call, so removing the handler first keeps a
					// single click handler on the adapter.
					_adapter.ItemClick -= OnItemClick;
					_adapter.ItemClick += OnItemClick;
				}
				else
				{
					_list.Visibility = ViewStates.Gone;
					_noData.Visibility = ViewStates.Visible;
				}
			});
		}

		protected override void DataLoaded()
		{
			base.DataLoaded();

			GetData();

			if (ViewModel.C_ToggleFollow != null)
			{
				_avatar.SetCommand(ViewModel.C_ToggleFollow, null);
			}

			// The add button stays hidden unless the view model offers a create command.
			if (ViewModel.C_CreateCapture != null)
			{
				_add.SetCommand(ViewModel.C_CreateCapture);
				_add.Visibility = ViewStates.Visible;
			}

			ViewModel.Items.CollectionChanged -= OnCollectionChanged;
			ViewModel.Items.CollectionChanged += OnCollectionChanged;

			ViewModel.UserImageFetched -= OnUserImageFetched;
			ViewModel.UserImageFetched += OnUserImageFetched;

			ViewModel.PropertyChanged -= OnPropertyChanged;
			ViewModel.PropertyChanged += OnPropertyChanged;

			ViewModel.CaptureThumbnailFetched -= OnCaptureThumbnailFetched;
			ViewModel.CaptureThumbnailFetched += OnCaptureThumbnailFetched;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Activity?.RunOnUiThread(() =>
			{
				switch (e.PropertyName)
				{
					// A replaced Items collection is copied in full, and the collection-change
					// handler is attached to the new collection.
					case nameof(DetailViewModel.Items):
						_items = ViewModel.Items.ToList();

						_adapter?.SetListItems(_items);
						_adapter?.NotifyDataSetChanged();

						ViewModel.Items.CollectionChanged -= OnCollectionChanged;
						ViewModel.Items.CollectionChanged += OnCollectionChanged;
						break;
					case nameof(DetailViewModel.FollowHelperText):
						_avatar.SetCommandText(ViewModel.FollowHelperText);
						break;
				}
			});
		}

		private void OnUserImageFetched(object sender, User e)
		{
			Activity?.RunOnUiThread(() => { _avatar.SetImage(e.ImagePath.ToFullPath()); });
		}

		private void OnCaptureThumbnailFetched(object sender, Capture e)
		{
			// Redraws only the cell whose thumbnail arrived, using the capture's index in
			// ViewModel.Items as the adapter position.
			Activity?.RunOnUiThread(() => { _adapter?.NotifyItemChanged(ViewModel.Items.IndexOf(e)); });
		}

		private void OnItemClick(object sender, int e)
		{
			ViewModel.C_ItemTapped?.Execute(ViewModel.Items[e]);
		}

		/// <summary>
		/// Sets item spacing: each cell gets _space pixels on its left, right and bottom and none
		/// on top. As a result, the first row sits flush with the grid's top edge.
		/// </summary>
		private class Decoration : RecyclerView.ItemDecoration
		{
			private int _space;

			public Decoration(int space)
			{
				_space = space;
			}

			public override void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
			{
				outRect.Left = _space;
				outRect.Right = _space;
				outRect.Bottom = _space;

				outRect.Top = 0;
			}
		}
	}
}
