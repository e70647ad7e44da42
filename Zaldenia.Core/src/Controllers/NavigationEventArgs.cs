/*
 * Wraps one NavigationParameters in an event argument; it is set once in the constructor and
 * read-only afterwards.
 */
using System;

namespace Zaldenia.Core.Controllers
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(NavigationParameters navigationParameters)
        {
            NavigationParameters = navigationParameters;
        }

        public NavigationParameters NavigationParameters { get; }
    }
}
