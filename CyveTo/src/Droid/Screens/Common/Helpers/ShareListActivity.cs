/*
 * Shows the view model's Items in a list that fills the screen, and passes a tapped row to the
 * view model's C_ItemTapped command. CreateUI builds the list with no adapter. DataLoaded then
 * creates the adapter over Items and gives each row holder the current SelectedItem, so the list
 * stays empty until data has loaded.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using CyveTo.Core.ViewModels.Common.Helpers;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;

namespace CyveTo.Droid.Screens.Common.Helpers
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    [ViewType(typeof(ShareListViewModel))]
    public class ShareListActivity : AppActivity<ShareListViewModel>
    {
        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<BaseListItem, ShareViewHolder> _adapter;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);

            //list
            _list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, 0);
            View.AddView(_list);
            // Zero height with weight 1 lets the list take all the height the parent layout has
            // left.
            _list.SetWeight(1f);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            //adapter
            _adapter = new GenericRecyclerViewAdapter<BaseListItem, ShareViewHolder>(ViewModel.Items, x => { return new ShareViewHolder(x, ViewModel.SelectedItem); });
            _adapter.ItemClick -= OnItemClick;
            _adapter.ItemClick += OnItemClick;
            _list.SetAdapter(_adapter);
        }

        private void OnItemClick(object sender, int e)
        {
            // The click position indexes Items directly, so the adapter's rows must keep the same
            // order and count as Items.
            ViewModel.C_ItemTapped?.Execute(ViewModel.Items[e]);
        }
    }
}
