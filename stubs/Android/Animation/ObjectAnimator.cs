// Stand-in for Android.Animation.ObjectAnimator (Mono.Android): Start sets the property's end value at once; no frames.
using System.Globalization;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public abstract long Duration { get; }

        public abstract void Start();
    }

    public class ValueAnimator : Animator
    {
        long duration = 300;

        public override long Duration => duration;

        public float[] Values { get; protected set; }

        public virtual ValueAnimator SetDuration(long duration)
        {
            this.duration = duration;
            return this;
        }

        /// <summary>
        /// Start does nothing in this stub, unlike Android, where it runs the animation over
        /// Duration and calls its update listeners.
        /// </summary>
        public override void Start()
        {
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        ObjectAnimator(Java.Lang.Object target, string propertyName, float[] values)
        {
            Target = target;
            PropertyName = propertyName;
            Values = values;
        }

        public Java.Lang.Object Target { get; }

        public string PropertyName { get; }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) =>
            new ObjectAnimator(target, propertyName, values);

        public override ValueAnimator SetDuration(long duration)
        {
            base.SetDuration(duration);
            return this;
        }

        /// <summary>Sets the named property (e.g. "translationY" sets TranslationY) to the last value.</summary>
        public override void Start()
        {
            var name = char.ToUpper(PropertyName[0], CultureInfo.InvariantCulture) + PropertyName.Substring(1);
            Target.GetType().GetProperty(name)?.SetValue(Target, Values[Values.Length - 1]);
        }
    }
}
