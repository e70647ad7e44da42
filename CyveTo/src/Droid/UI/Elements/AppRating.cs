/*
 * Shows a row of five green-tinted stars, which take the free width, beside a small button.
 * SetRating redraws the stars as full, half or empty from a numeric rating, and SetCommand passes
 * a command on to the button. AppStar is a square tinted image that starts out empty.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;

namespace CyveTo.Droid.UI.Elements
{
    public class AppRating : LinearLayout
    {
        Context _context;
         
        /// <summary>
        /// Stars in left-to-right order. Index 0 is the first star.
        /// </summary>
        List<AppStar> _stars = new List<AppStar>();

        AppTinyButton _rate;

        public AppRating(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            LayoutParameters = new LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            var container = ViewBuilder.CreateView<LinearLayout>(_context,
                ViewBuilder.Match, ViewExtensions.DpToPx(50));

            container.SetGravity(GravityFlags.CenterVertical);

            container.Orientation = Orientation.Horizontal;

            // Zero width with the weight of 1 set after it lets the star strip fill whatever width
            // the button leaves.
            var ratings = ViewBuilder.CreateView<LinearLayout>(_context, 0,
                ViewBuilder.Wrap);

            ratings.Orientation = Orientation.Horizontal;

            for (var i = 0; i < 5; i++)
            {
                var star = new AppStar(_context);
                star.SetMarginRight(ViewExtensions.DpToPx(5));
                _stars.Add(star);
                ratings.AddView(star);
            }

            container.AddView(ratings);

            ratings.SetWeight(1);

            _rate = ViewBuilder.CreateView<AppTinyButton>(_context,
                ViewBuilder.Wrap, ViewBuilder.Wrap);

            container.AddView(_rate);

            AddView(container);
        }

        public void SetCommand(ZaldeniaCommand command)
        {
            _rate.SetCommand(command);
        }

        /// <summary>
        /// Resets every star to empty first so no earlier rating remains. Only the exact values 0.5
        /// to 4.5 draw a half star; any other value goes to SetFullStars.
        /// </summary>
        public void SetRating(double rating)
        {
            foreach (var star in _stars)
                star.SetImageDrawable(Drawables.RatingEmpty);

            switch (rating)
            {
                // For example, 2.5 first fills stars 0 and 1 and then makes star 2 a half star.
                case 0.5:
                    _stars[0].SetImageDrawable(Drawables.RatingHalf);
                    break;
                case 1.5:
                    SetFullStars(1);
                    _stars[1].SetImageDrawable(Drawables.RatingHalf);
                    break;
                case 2.5:
                    SetFullStars(2);
                    _stars[2].SetImageDrawable(Drawables.RatingHalf);
                    break;
                case 3.5:
                    SetFullStars(3);
                    _stars[3].SetImageDrawable(Drawables.RatingHalf);
                    break;
                case 4.5:
                    SetFullStars(4);
                    _stars[4].SetImageDrawable(Drawables.RatingHalf);
                    break;

                // Covers whole numbers and inexact values. With 0 or a negative value, every star
                // stays empty. With 3.2, four stars are filled. A value above 5 indexes _stars[5]
                // and throws.
                default:
                    SetFullStars(rating);
                    break;
            }
        }

        /// <summary>
        /// The loop runs while i is less than rating, so it fills the ceiling of the rating. For
        /// 3.2, i takes 0 to 3, which is four stars.
        /// </summary>
        void SetFullStars(double rating)
        {
            for(var i = 0; i < rating; i++)
            {
                _stars[i].SetImageDrawable(Drawables.RatingFull);
            }
        }
    }

    public class AppStar : ImageView
    {
        int _size;

        /// <summary>
        /// The size is in dp and gives a square of that size, 20 by default.
        /// </summary>
        public AppStar(Context context, int size = 20) : base(context)
        {
            _size = size;
            Init(context);
        }

        void Init(Context context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(_size), ViewExtensions.DpToPx(_size));
            // The tint is set once here, and SetImageDrawable later keeps it, so every state draws
            // green.
            SetColorFilter(Colors.Green);
            SetImageDrawable(Drawables.RatingEmpty);
        }
    }
}
