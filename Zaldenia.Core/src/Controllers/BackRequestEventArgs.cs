/*
 * Tells the platform which screens to close; ViewType holds the view model type for CloseViewType.
 */
using System;

namespace Zaldenia.Core.Controllers
{
    public class BackRequestEventArgs : EventArgs
    {
        public BackRequestType Type { get; set; }
        public object ViewType { get; set; }
    }
}
