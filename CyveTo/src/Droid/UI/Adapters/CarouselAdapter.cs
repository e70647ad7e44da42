/*
 * Pager adapter that shows CarouselItem entries as CarouselPage views for a MainActivity; all its
 * behaviour comes from BasePagerAdapter, which receives the activity and the observable items.
 */
using System.Collections.ObjectModel;
using Android.Support.V4.View;
using Android.Views;
using Zaldenia.Android.Base.UI.ViewPager;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.UI.Adapters
{
    public class CarouselAdapter : BasePagerAdapter<MainActivity, CarouselItem, CarouselPage>
    {

        public CarouselAdapter(MainActivity activity, ObservableCollection<CarouselItem> items) : base(activity, items)
        {
        }

    }
}
