/*
 * Builds the app's drawables: two GradientDrawables made in code from the Colors palette, and
 * image drawables looked up by resource id through ResourceUtils. Nothing here is cached, so every
 * property read or call builds or fetches again, and each GradientDrawable returned is a fresh
 * instance the caller may change.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;

namespace CyveTo.Droid
{
    public static class Drawables
    {
        /// <summary>
        /// Each get returns a new linear gradient with no orientation set, so GradientDrawable's
        /// default top-to-bottom direction puts Green at the top and Blue at the bottom.
        /// </summary>
        public static GradientDrawable FadeDrawable
        {
            get
            {
                var gradient = new GradientDrawable();

                gradient.SetGradientType(GradientType.LinearGradient);
                // SetColors takes an int array, so the colors are cast to their ARGB ints; the
                // first entry is the start color.
                gradient.SetColors(new[] { (int)Colors.Green, (int)Colors.Blue });

                return gradient;
            }
        }

        /// <summary>
        /// Rounded background with a required fill and an optional border; omitting stroke gives a
        /// borderless shape.
        /// </summary>
        public static GradientDrawable ButtonBackground(Color fill, Color? stroke = null)
        {
            var drawable = new GradientDrawable();

            drawable.SetColor(fill);
            // SetCornerRadius takes pixels, so the 25 dp radius goes through DpToPx first.
            drawable.SetCornerRadius(25.DpToPx());

            // A null stroke leaves no border; otherwise a 1 dp line in that color is drawn, the
            // cast unwrapping the nullable.
            if (stroke != null)
                drawable.SetStroke(1.DpToPx(), (Color)stroke);

            return drawable;
        }

        /// <summary>
        /// These properties fetch by generated resource id on every access; to swap an image,
        /// change the resource it points at.
        /// </summary>
        public static Drawable LoginUser => ResourceUtils.GetDrawable(Resource.Drawable.IconUser);

        public static Drawable LoginPassword => ResourceUtils.GetDrawable(Resource.Drawable.IconPassword);

        public static Drawable IconArrowRight => ResourceUtils.GetDrawable(Resource.Drawable.IconArrowRight);

        public static Drawable IconArrowLeft => ResourceUtils.GetDrawable(Resource.Drawable.IconArrowLeft);

        public static Drawable IconClose => ResourceUtils.GetDrawable(Resource.Drawable.IconClose);

        public static Drawable IconFilter => ResourceUtils.GetDrawable(Resource.Drawable.IconFilter);

        public static Drawable IconLogout => ResourceUtils.GetDrawable(Resource.Drawable.IconLogout);

        public static Drawable IconMenu => ResourceUtils.GetDrawable(Resource.Drawable.IconMenu);

        public static Drawable IconPlus => ResourceUtils.GetDrawable(Resource.Drawable.IconPlus);

        public static Drawable IconAvatar => ResourceUtils.GetDrawable(Resource.Drawable.IconAvatar);

        public static Drawable CarouselLeft => ResourceUtils.GetDrawable(Resource.Drawable.CarouselLeft);

        public static Drawable CarouselRight => ResourceUtils.GetDrawable(Resource.Drawable.CarouselRight);

        public static Drawable IconCheck => ResourceUtils.GetDrawable(Resource.Drawable.IconCheck);

        public static Drawable IconUncheck => ResourceUtils.GetDrawable(Resource.Drawable.IconUncheck);

        public static Drawable IconAdd => ResourceUtils.GetDrawable(Resource.Drawable.IconAdd);

        public static Drawable IconRemove => ResourceUtils.GetDrawable(Resource.Drawable.IconRemove);

        public static Drawable IconSearch => ResourceUtils.GetDrawable(Resource.Drawable.IconSearch);

        public static Drawable IconSend => ResourceUtils.GetDrawable(Resource.Drawable.IconSend);

        public static Drawable RatingFull => ResourceUtils.GetDrawable(Resource.Drawable.RatingFull);

        public static Drawable RatingHalf => ResourceUtils.GetDrawable(Resource.Drawable.RatingHalf);

        public static Drawable RatingEmpty => ResourceUtils.GetDrawable(Resource.Drawable.RatingEmpty);

        public static Drawable LogoAbout => ResourceUtils.GetDrawable(Resource.Drawable.LogoAbout);

        public static Drawable LogoLogin => ResourceUtils.GetDrawable(Resource.Drawable.LogoLogin);

              public static Drawable IconCrosshair => ResourceUtils.GetDrawable(Resource.Drawable.IconCrosshair);

        public static Drawable ImageNotAvailable => ResourceUtils.GetDrawable(Resource.Drawable.ImageNotAvailable);

        public static Drawable ImagePlaceholder => ResourceUtils.GetDrawable(Resource.Drawable.ImagePlaceholder);

        public static Drawable IconDelete => ResourceUtils.GetDrawable(Resource.Drawable.IconDelete);

        public static Drawable IconEdit => ResourceUtils.GetDrawable(Resource.Drawable.IconEdit);

    }
}
