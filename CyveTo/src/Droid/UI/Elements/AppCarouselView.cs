/*
 * Shows the view model's carousel items in a full-size view pager, with left and right arrow
 * images overlaid at the edges. The arrows step one page at a time and fade to 30% opacity when no
 * page is left in their direction. SetData must run before the right arrow is tapped, because both
 * the right-arrow check and the click handler read the adapter that SetData creates.
 */
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.ViewPager;
using Zaldenia.Android.UI;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Adapters;

namespace CyveTo.Droid.UI.Elements
{
    public class AppCarouselView : RelativeLayout
    {
        private Context _context;
        private MainViewModel _viewModel;
        private BaseViewPager _pager;
        private CarouselAdapter _adapter;
        private ImageView _left;
        private ImageView _right;

        public AppCarouselView(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;

            LayoutParameters =
                new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            _pager = ViewBuilder.CreateView<BaseViewPager>(_context, ViewBuilder.Match, ViewBuilder.Match);
            _pager.OverScrollMode = OverScrollMode.Never;
            _pager.HorizontalScrollBarEnabled = false;
            // PagingEnabled is set to false, leaving the two arrows as the controls this view
            // itself wires for changing pages.
            _pager.PagingEnabled = false;

            _left = ViewBuilder.CreateView<ImageView>(_context, 32.DpToPx(), 32.DpToPx());
            _left.SetMarginLeft(8.DpToPx());
            _left.SetColorFilter(Color.White);
            _left.SetImageDrawable(Drawables.CarouselLeft);
            _left.Click -= OnLeftClick;
            _left.Click += OnLeftClick;

            _right = ViewBuilder.CreateView<ImageView>(_context, 32.DpToPx(), 32.DpToPx());
            _right.SetMarginRight(8.DpToPx());
            _right.SetColorFilter(Color.White);
            _right.SetImageDrawable(Drawables.CarouselRight);
            _right.Click -= OnRightClick;
            _right.Click += OnRightClick;

            AddView(_pager);
            AddView(_left);
            // The left arrow uses AlignToParent's defaults, and the right arrow is explicitly
            // aligned right, so the two sit on opposite edges above the pager.
            _left.AlignToParent();
            AddView(_right);
            _right.AlignToParent(ViewProperties.XAlign.Right);
        }

        /// <summary>
        /// True when the current page is 1 or more.
        /// </summary>
        private bool _leftEnabled => _pager.CurrentItem - 1 > -1;
        /// <summary>
        /// True while a later page exists. With 3 items and the pager on item 2, this gives false,
        /// so the right arrow fades to 0.3.
        /// </summary>
        private bool _rightEnabled => _pager.CurrentItem + 1 < _adapter.Count;

        private void OnLeftClick(object sender, System.EventArgs e)
        {
            int target = _pager.CurrentItem - 1;

            // On the first page, the target is -1 and nothing happens, so repeated taps cannot
            // move past the start.
            if (target == -1)
            {
                return;
            }

            _pager.SetCurrentItem(target, true);

            // Both arrows are refreshed after every move, because a step in one direction can
            // re-enable the other arrow.
            _left.Alpha = _leftEnabled ? 1f : 0.3f;
            _right.Alpha = _rightEnabled ? 1f : 0.3f;
        }

        private void OnRightClick(object sender, System.EventArgs e)
        {
            int target = _pager.CurrentItem + 1;

            // On the last page, the target equals Count and the tap is ignored.
            if (target == _adapter.Count)
            {
                return;
            }

            _pager.SetCurrentItem(target, true);

            _left.Alpha = _leftEnabled ? 1f : 0.3f;
            _right.Alpha = _rightEnabled ? 1f : 0.3f;
        }

        public void SetData(MainViewModel viewModel, MainActivity activity)
        {
            _viewModel = viewModel;

            // The items are copied into a new ObservableCollection, so the adapter does not share
            // the view model's own collection object.
            _adapter = new CarouselAdapter(activity, new ObservableCollection<CarouselItem>(_viewModel.CarouselItems));

            _pager.Adapter = _adapter;

            // Sets the initial arrow state for the current page; a single item dims both arrows.
            _left.Alpha = _leftEnabled ? 1f : 0.3f;
            _right.Alpha = _rightEnabled ? 1f : 0.3f;
        }
    }
}
