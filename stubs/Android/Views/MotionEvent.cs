// Stand-in for Android.Views.MotionEvent (Mono.Android): an action with one or more pointer positions.
namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
        readonly (float X, float Y)[] pointers;

        /// <summary>
        /// Android has no public constructor; events there come from Obtain.
        /// </summary>
        public MotionEvent(MotionEventActions action, params (float X, float Y)[] pointers)
        {
            Action = action;
            this.pointers = pointers;
        }

        public MotionEventActions Action { get; }

        public int PointerCount => pointers.Length;

        public float GetX() => GetX(0);

        public float GetX(int pointerIndex) => pointers[pointerIndex].X;

        public float GetY() => GetY(0);

        public float GetY(int pointerIndex) => pointers[pointerIndex].Y;
    }
}
