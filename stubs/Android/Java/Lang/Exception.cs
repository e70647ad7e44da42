// Stand-in for Java.Lang.Exception (Mono.Android): the base of bound Java exceptions.
namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}
