/*
 * Builds a searchable user list: a search field, a list, a no-data message, and a spinner row
 * shown while loading. Search text goes to the view model's search command, and the view then
 * follows view-model events. A new Items value rebuilds the adapter, IsLoading switches between
 * spinner, list and no-data, and per-user events redraw single rows. DataLoaded must run after
 * CustomizeView, since it writes to the views that method creates.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.CoreElements.Fragments.Interfaces;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Helpers;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using System.ComponentModel;
using Activity = Android.App.Activity;
using Exception = System.Exception;
using ViewBuilder = Zaldenia.Android.UI.ViewBuilder;
using ViewExtensions = Zaldenia.Android.UI.ViewExtensions;

namespace CyveTo.Droid.Base
{
    /// <summary>
    /// Subclasses choose the view model type and, if needed, set FriendshipChangedDelete.
    /// </summary>
    public abstract class UserListFragment<T> : AppFragment<T> where T : UserListViewModel, new()
    {
        private AppEditText _edit;

        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<User, UserViewHolder> _adapter;

        private AppNoData _noData;
        private LinearLayout _loader;

        /// <summary>
        /// When true, a friendship change reloads the adapter from the current Items and redraws
        /// every row; when false only the changed user's row is redrawn.
        /// </summary>
        protected bool FriendshipChangedDelete;

        public override void CustomizeView()
        {
            _edit = ViewBuilder.CreateView<AppEditText>(Context, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Search);
            _edit.SetIcon(Drawables.IconSearch, Colors.Green);
            _edit.SetMargins(ViewExtensions.DpToPx(16));
            _edit.OnTextChanged -= OnTextChanged;
            _edit.OnTextChanged += OnTextChanged;
            View.AddView(_edit);

            View.AddView(new AppDivider(Context, Colors.Blue10));

            _list = ViewBuilder.CreateView<AppRecyclerView>(Context, ViewBuilder.Match, 0);
            View.AddView(_list);
            _list.SetWeight(1);

            _noData = ViewBuilder.CreateView<AppNoData>(Context);
            _noData.SetMarginTop(ViewExtensions.DpToPx(16));
            View.AddView(_noData);

            // A 60 dp row centring a 30 dp spinner; it stays Gone until IsLoading turns true.
            _loader = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewExtensions.DpToPx(60));
            _loader.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical);
            _loader.Visibility = ViewStates.Gone;

            CircleProgressView loader = ViewBuilder.CreateView<CircleProgressView>(Context, ViewExtensions.DpToPx(30), ViewExtensions.DpToPx(30));
            loader.SetThickness(2);
            loader.SetColor(Colors.Blue);
            _loader.AddView(loader);
            View.AddView(_loader);
        }

        private void OnTextChanged(object sender, string e)
        {
            ViewModel.C_Search?.Execute(e);
        }

        /// <summary>
        /// Sets texts and shows the current items before subscribing. Each handler is removed
        /// before being added, so calling this again leaves one subscription.
        /// </summary>
        protected override void DataLoaded()
        {
            base.DataLoaded();
            _edit.Hint = ViewModel.T_Placeholder;
            _noData.Text = ViewModel.T_NoData;

            SetList();

            ViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModel.PropertyChanged += OnPropertyChanged;

            ViewModel.UserThumbnailFetched -= OnUserThumbnailFetched;
            ViewModel.UserThumbnailFetched += OnUserThumbnailFetched;

            ViewModel.UserFriendshipChanged -= OnUserFriendshipChanged;
            ViewModel.UserFriendshipChanged += OnUserFriendshipChanged;
        }

        private void OnUserFriendshipChanged(object sender, User e)
        {
            // RunOnUiThread is needed because adapter updates must run on the UI thread, whichever
            // thread raised the event.
            Activity.RunOnUiThread(() =>
            {
                if (FriendshipChangedDelete)
                {
                    _adapter?.SetListItems(ViewModel.Items);
                    _adapter?.NotifyDataSetChanged();
                }
                else
                    _adapter?.NotifyItemChanged(ViewModel.Items.IndexOf(e));
            });
        }

        private void OnUserThumbnailFetched(object sender, User e)
        {
            Activity.RunOnUiThread(() =>
            {
                _adapter?.NotifyItemChanged(ViewModel.Items.IndexOf(e));
            });
        }

        /// <summary>
        /// A replaced Items value goes through SetList. For IsLoading, loading shows only the
        /// spinner; once it ends, the list shows if HasItems and the no-data text otherwise. For
        /// example, IsLoading false with HasItems false gives spinner Gone, list Gone and no-data
        /// Visible.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Items):
                    SetList();
                    break;
                case nameof(ViewModel.IsLoading):
                    _loader.Visibility = ViewModel.IsLoading ? ViewStates.Visible : ViewStates.Gone;
                    _list.Visibility = ViewModel.IsLoading ? ViewStates.Gone : ViewModel.HasItems ? ViewStates.Visible : ViewStates.Gone;
                    _noData.Visibility = ViewModel.IsLoading ? ViewStates.Gone : ViewModel.HasItems ? ViewStates.Gone : ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Builds a fresh adapter on every call that has items, binding rows to the current Items
        /// and to the view model's tap and follow commands. With no items the previous adapter
        /// stays attached, but the list is hidden.
        /// </summary>
        private void SetList()
        {
            if (ViewModel.HasItems)
            {
                _adapter = new GenericRecyclerViewAdapter<User, UserViewHolder>(ViewModel.Items, x => new UserViewHolder(x, ViewModel.C_ItemTapped, ViewModel.C_ToggleFollow));
                _list.SetAdapter(_adapter);
            }

            _list.Visibility = ViewModel.HasItems ? ViewStates.Visible : ViewStates.Gone;
            _noData.Visibility = ViewModel.HasItems ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
