// Stand-in for Android.Graphics.Typeface (Mono.Android): a font known by its asset path; no font file is read.
using Android.Content.Res;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        Typeface(string name)
        {
            Name = name;
        }

        /// <summary>The asset path the font was created from.</summary>
        public string Name { get; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path);

        public override string ToString() => Name;
    }
}
