// Stand-in for Android.Graphics.Bitmap and BitmapFactory (Mono.Android): a bitmap knows its size and where it came from; no pixels.
using Android.Content.Res;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, object source)
        {
            Width = width;
            Height = height;
            Source = source;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>What the bitmap was made from: a resource id, the decoded bytes, or the bitmap it was scaled from.</summary>
        public object Source { get; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src);

        public override string ToString() =>
            Source is Bitmap scaled ? scaled + " scaled to " + Width + "x" + Height
            : Source is byte[] bytes ? "bitmap of " + bytes.Length + " bytes"
            : "bitmap of resource " + Source;
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap(0, 0, id);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            System.Array.Copy(data, offset, bytes, 0, length);
            return new Bitmap(0, 0, bytes);
        }
    }
}
