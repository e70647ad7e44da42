/*
 * Declares two event-handler delegates with the usual sender and EventArgs signature.
 */
using System;

namespace Zaldenia.Core.SAL
{
    public delegate void UpdateFinishedEventHandler(object sender, EventArgs e);
    public delegate void UpdateStartedEventHandler(object sender, EventArgs e);
}
