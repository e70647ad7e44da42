// Stand-in for Java.IO (Mono.Android): the namespace is imported; only its I/O exception is given.
namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }
}
