/*
 * Fragment contract: a navigation id and a hook for results forwarded by the host.
 */
using Android.App;
using Android.Content;
using System;

namespace Zaldenia.Android.Base.Contracts
{
    public interface IBaseFragment
    {
        Guid NavigationGuid { set; get; }
        void OnParentResult(int requestCode, Result resultCode, Intent data);
    }
}
