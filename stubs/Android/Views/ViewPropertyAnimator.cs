// Stand-in for Android.Views.ViewPropertyAnimator (Mono.Android): Start sets the end values at once.
namespace Android.Views
{
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        float? alpha;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        public long Duration { get; private set; }

        public ViewPropertyAnimator Alpha(float value)
        {
            alpha = value;
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// Without this call nothing changes, unlike Android, which starts pending animations by
        /// itself.
        /// </summary>
        public void Start()
        {
            if (alpha.HasValue)
            {
                view.Alpha = alpha.Value;
            }
        }
    }
}
