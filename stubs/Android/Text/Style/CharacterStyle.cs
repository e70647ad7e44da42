// Stand-in for Android.Text.Style (Mono.Android): only the namespace is imported; its span base keeps it in the assembly.
namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }
}
