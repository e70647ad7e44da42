/*
 * Activity that shows fragments through OnNavigation and tracks the one currently shown.
 */
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Contracts
{
    public interface IMenuActivity : IBaseActivity
    {
        void OnNavigation(IBaseFragment fragment, string title = "");
        IBaseFragment CurrentFragment { set; get; }
    }
}
