/*
 * Builds a species screen with fresh and salt water tabs, a search box, and a list that swaps with
 * a no-data message. Tab taps and search text go to the view model's commands, and the screen
 * redraws from whichever species collection matches the selected water type. DataLoaded must run
 * after CreateUI, because it writes texts into the views CreateUI creates, reapplies the stored
 * water type and only then subscribes to view-model events. One adapter is created on first use
 * and reused, handed the other collection when the tab changes.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Zaldenia.Android.Lists.Adapters;
using CyveTo.Core;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Helpers;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using CyveTo.Droid.UI.Views;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Android.Views;
using System;
using System.Linq;
using Activity = Android.App.Activity;
using ViewBuilder = Zaldenia.Android.UI.ViewBuilder;
using ViewExtensions = Zaldenia.Android.UI.ViewExtensions;

namespace CyveTo.Droid.Base
{
    /// <summary>
    /// Base for activities backed by a SpecieListViewModel; subclasses get the layout from CreateUI
    /// and the data binding from DataLoaded.
    /// </summary>
    public abstract class SpecieListActivity<T> : AppActivity<T> where T : SpecieListViewModel
    {
        private SpecieTab _fresh;
        private SpecieTab _salt;

        private AppEditText _search;

        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<Specie, SpecieViewHolder> _adapter;

        private AppNoData _noData;

       
        /// <summary>
        /// Appends to the base view a tab row, the search field, a divider, then the list and
        /// no-data view; both start Gone until SetListItems decides which one shows.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);

            LinearLayout layout = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            layout.FocusableInTouchMode = true;
            layout.Orientation = Orientation.Horizontal;

            // Width 0 with an equal weight of 50 on each tab splits the row evenly between them.
            _fresh = ViewBuilder.CreateView<SpecieTab>(this, 0, ViewExtensions.DpToPx(50));
            _fresh.Click -= OnFreshClick;
            _fresh.Click += OnFreshClick;

            _salt = ViewBuilder.CreateView<SpecieTab>(this, 0, ViewExtensions.DpToPx(50));
            _salt.Click -= OnSaltClick;
            _salt.Click += OnSaltClick;

            layout.AddView(_fresh);
            _fresh.SetWeight(50);
            layout.AddView(_salt);
            _salt.SetWeight(50);
            View.AddView(layout);

            _search = ViewBuilder.CreateView<AppEditText>(this, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Search);
            _search.SetIcon(Drawables.IconSearch, Colors.Green);
            _search.SetMargins(ViewExtensions.DpToPx(16));
            _search.OnTextChanged -= OnTextChanged;
            _search.OnTextChanged += OnTextChanged;
            View.AddView(_search);

            View.AddView(new AppDivider(this, Colors.Blue10));

            // Height 0 with weight 1 lets the list take the space left after the other children of
            // the view.
            _list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, 0);
            _list.Visibility = ViewStates.Gone;

            _noData = ViewBuilder.CreateView<AppNoData>(this);
            _noData.Visibility = ViewStates.Gone;
            _noData.SetMarginTop(ViewExtensions.DpToPx(16));

            View.AddView(_list);
            _list.SetWeight(1);
            View.AddView(_noData);
        }

        private void OnTextChanged(object sender, string e)
        {
            ViewModel.C_Search?.Execute(e);
        }

        private void OnFreshClick(object sender, EventArgs e)
        {
            HandleClick(WaterType.Fresh);
        }

        private void OnSaltClick(object sender, EventArgs e)
        {
            HandleClick(WaterType.Salt);
        }

        /// <summary>
        /// Sends the type to the view model, marks only the matching tab as selected and redraws;
        /// SetListItems reads ViewModel.SelectedWaterType, so the list follows the new type only
        /// once C_ToggleWaterType has updated it.
        /// </summary>
        private void HandleClick(WaterType type)
        {
            ViewModel.C_ToggleWaterType?.Execute(type);
            _fresh.SetSelected(type == WaterType.Fresh);
            _salt.SetSelected(type == WaterType.Salt);
            SetListItems();
        }

        /// <summary>
        /// Fills in the view-model texts and reapplies the stored water type through HandleClick so
        /// the tabs and list match it. Each handler is removed before being added, so repeated
        /// calls keep one subscription.
        /// </summary>
        protected override void DataLoaded()
        {
            base.DataLoaded();
            _search.Hint = ViewModel.T_Search;
            _noData.Text = ViewModel.T_NoData;
            _fresh.Text = ViewModel.T_FreshWater;
            _salt.Text = ViewModel.T_SaltWater;
            HandleClick(ViewModel.SelectedWaterType);

            ViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModel.PropertyChanged += OnPropertyChanged;
            ViewModel.SpecieImageFetched -= OnSpecieImageFetched;
            ViewModel.SpecieImageFetched += OnSpecieImageFetched;
        }

        /// <summary>
        /// Posted with RunOnUiThread because adapter updates must happen on the UI thread, whatever
        /// thread raised the event. Only the row at the species' index in the currently selected
        /// collection is redrawn.
        /// </summary>
        private void OnSpecieImageFetched(object sender, Specie e)
        {
            RunOnUiThread(() =>
            {
                _adapter?.NotifyItemChanged(ViewModel.SelectedWaterType == WaterType.Fresh ? ViewModel.FreshSpecies.IndexOf(e) : ViewModel.SaltSpecies.IndexOf(e));
            });
        }

        /// <summary>
        /// A change to either collection or to the selected type rebuilds the visible list; other
        /// properties are ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.FreshSpecies):
                case nameof(ViewModel.SaltSpecies):
                case nameof(ViewModel.SelectedWaterType):
                    SetListItems();
                    break;
            }
        }

        /// <summary>
        /// The first call creates the adapter over the given collection and wires item clicks.
        /// Later calls hand the same adapter the new collection and redraw every row, so both tabs
        /// share it. Either way the list is shown and the no-data view hidden.
        /// </summary>
        private void HandleAdapter(ObservableCollection<Specie> species)
        {
            if (_adapter == null)
            {
#pragma warning disable 252
                _adapter = new GenericRecyclerViewAdapter<Specie, SpecieViewHolder>(species, x => new SpecieViewHolder(x, false));
                _adapter.ItemClick -= OnItemClick;
                _adapter.ItemClick += OnItemClick;
                _list.SetAdapter(_adapter);
#pragma warning restore 252
            }
            else
            {
                _adapter?.SetListItems(species);
                _adapter?.NotifyDataSetChanged();
            }

            _list.Visibility = ViewStates.Visible;
            _noData.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Shows the selected type's collection if it has items, otherwise hides the list and shows
        /// the no-data text. For example, Salt with an empty SaltSpecies skips the guarded case and
        /// lands in the second group. SaltAndFresh matches no case, so the visibility stays
        /// unchanged.
        /// </summary>
        private void SetListItems()
        {
            switch (ViewModel.SelectedWaterType)
            {
                case WaterType.Fresh when ViewModel.FreshSpecies.Any():
                    HandleAdapter(ViewModel.FreshSpecies);
                    return;
                case WaterType.Salt when ViewModel.SaltSpecies.Any():
                    HandleAdapter(ViewModel.SaltSpecies);
                    return;
                case WaterType.Fresh:
                case WaterType.Salt:
                    _list.Visibility = ViewStates.Gone;
                    _noData.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// The adapter reports a position, which is mapped back to a species in the current type's
        /// collection; this matches because that collection is the one the adapter was last given.
        /// </summary>
        private void OnItemClick(object sender, int e)
        {
            switch (ViewModel.SelectedWaterType)
            {
                case WaterType.Fresh:
                    ViewModel.C_ItemTapped?.Execute(ViewModel.FreshSpecies[e]);
                    break;
                case WaterType.Salt:
                    ViewModel.C_ItemTapped?.Execute(ViewModel.SaltSpecies[e]);
                    break;
            }
        }
    }
}
