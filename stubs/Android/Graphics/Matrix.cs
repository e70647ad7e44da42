// Stand-in for Android.Graphics.Matrix (Mono.Android): a 3x3 affine matrix.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        public const int MscaleX = 0;
        public const int MtransX = 2;
        public const int MscaleY = 4;
        public const int MtransY = 5;

        readonly float[] values = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public void Set(Matrix src)
        {
            if (src == null)
            {
                values[0] = values[4] = values[8] = 1;
                values[1] = values[2] = values[3] = values[5] = values[6] = values[7] = 0;
                return;
            }
            src.values.CopyTo(values, 0);
        }

        public void GetValues(float[] values)
        {
            // A target shorter than nine throws ArgumentException here, where Android throws
            // ArrayIndexOutOfBoundsException.
            this.values.CopyTo(values, 0);
        }

        public bool PostScale(float sx, float sy) => PostScale(sx, sy, 0, 0);

        public bool PostScale(float sx, float sy, float px, float py)
        {
            for (var column = 0; column < 3; column++)
            {
                values[column] = sx * values[column] + (px - sx * px) * values[6 + column];
                values[3 + column] = sy * values[3 + column] + (py - sy * py) * values[6 + column];
            }
            return true;
        }

        public bool PostTranslate(float dx, float dy)
        {
            for (var column = 0; column < 3; column++)
            {
                values[column] += dx * values[6 + column];
                values[3 + column] += dy * values[6 + column];
            }
            return true;
        }
    }
}
