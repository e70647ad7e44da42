/*
 * Shows a centred row of five stars above a button supplied by the caller. Tapping a star sets the
 * rating to its 1-based position and fills that many stars. A click on the button runs the command
 * with the rating as a double, which is 0 if no star was tapped.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.UI.Views.Dialogs
{
    public class RatingDialog : LinearLayout
    {
        Context _context;
        AppButton _button;
        ZaldeniaCommand _command;
        /// <summary>
        /// 0 until a star is tapped, then a whole number from 1 to 5.
        /// </summary>
        double _rating;
        List<AppStar> _stars = new List<AppStar>();

        public RatingDialog(Context context, AppButton button, ZaldeniaCommand command) : base(context)
        {
            _button = button;
            _command = command;
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            Orientation = Orientation.Vertical;
            SetGravity(Android.Views.GravityFlags.Center);

            var layout = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Wrap, ViewBuilder.Wrap); 
            layout.Orientation = Orientation.Horizontal;
            layout.SetMarginBottom(24.DpToPx());

            for (int i = 0; i < 5; i++)
            {
                AppStar star = new AppStar(_context, 24);
                star.Click -= OnStarClick;
                star.Click += OnStarClick;

                // Every star but the last gets a 16 dp right margin, so the gaps fall only between
                // stars.
                if (i != 4)
                {
                    star.SetMarginRight(16.DpToPx());
                }

                _stars.Add(star);
                layout.AddView(star);
            }

            AddView(layout);

            _button.Click -= OnButtonClick;
            _button.Click += OnButtonClick;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            _command?.Execute(_rating);
        }

        private void OnStarClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _stars.Count; i++)
            {
                // Reference comparison finds the star that raised the click; for example, the
                // third star (index 2) gives a rating of 3.
                if (sender == _stars[i])
                {
                    _rating = i + 1;
                    UpdateStars();
                }
            }
        }

        private void UpdateStars()
        {
            // All stars are reset to empty first, so lowering the rating clears the stars above
            // it; with a rating of 3, stars 0 to 2 are then filled and stars 3 and 4 stay empty.
            foreach (AppStar star in _stars)
            {
                star.SetImageDrawable(Drawables.RatingEmpty);
            }

            for (int i = 0; i < _rating; i++)
            {
                _stars[i].SetImageDrawable(Drawables.RatingFull);
            }
        }
    }
}
