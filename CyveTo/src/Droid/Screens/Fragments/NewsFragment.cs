/*
 * Shows the news view model's Items in one recycler list and forwards taps to the view model's
 * item command. CustomizeView only adds the empty list to the fragment's view. DataLoaded later
 * builds the adapter from ViewModel.Items and attaches it.
 */
using Android.Support.V7.Widget;
using Zaldenia.Android.Base;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.News;
using CyveTo.Droid.UI.Elements;
using Zaldenia.Android.Lists.Adapters;
using Android.Views;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using Color = Android.Graphics.Color;

namespace CyveTo.Droid.Screens.Fragments
{
	[ViewType(typeof(ListViewModel))]
	public class NewsFragment : Base.AppFragment<ListViewModel>
	{
		private AppRecyclerView _list;
		private GenericRecyclerViewAdapter<NewsItem, NewsViewHolder> _adapter;

		public override void CustomizeView()
		{
			_list = ViewBuilder.CreateView<AppRecyclerView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			View.AddView(_list);
		}
        
        protected override void DataLoaded()
        {
            base.DataLoaded();

            // A new adapter is built on every load, with one NewsViewHolder created per row.
            _adapter = new GenericRecyclerViewAdapter<NewsItem, NewsViewHolder>(ViewModel.Items, x => new NewsViewHolder(x));
            _adapter.ItemClick -= OnItemClick;
            _adapter.ItemClick += OnItemClick;

            _list.SetAdapter(_adapter);
		}

		private void OnItemClick(object sender, int e)
		{
			// The adapter's click position indexes ViewModel.Items directly, which matches only
			// because the adapter was built from that same list. Nothing runs when the command is
			// null.
			ViewModel.C_ItemTapped?.Execute(ViewModel.Items[e]);
		}
	}
}
