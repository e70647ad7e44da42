/*
 * Carries the new loading state; LoadingStatusController sets only IsLoading, leaving LoaderText
 * null.
 */
using System;

namespace Zaldenia.Core.Controllers
{
    public class OnIsLoadingChangedEventArgs : EventArgs
    {
        public bool IsLoading { get; set; }
        public string LoaderText { get; set; }
    }
}
