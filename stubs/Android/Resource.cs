// Stand-in for Android.Resource (Mono.Android): the framework's own resource ids.
namespace Android
{
    public sealed class Resource : Java.Lang.Object
    {
        public sealed class Attribute : Java.Lang.Object
        {
            public const int StateEnabled = 0x0101009e;
            public const int StateChecked = 0x010100a0;
        }
    }
}
