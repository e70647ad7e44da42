namespace Zaldenia.Android.Base.Common.Helper
{
}
