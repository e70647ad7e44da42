// Stand-in for Android.Graphics.PointF and Rect (Mono.Android).
namespace Android.Graphics
{
    public class PointF : Java.Lang.Object
    {
        public float X;
        public float Y;

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
