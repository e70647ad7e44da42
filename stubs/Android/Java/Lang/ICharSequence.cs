// Stand-in for Java.Lang.ICharSequence (Mono.Android).
namespace Java.Lang
{
    public interface ICharSequence
    {
    }
}
