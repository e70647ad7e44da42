using System;
using System.Diagnostics;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// The framework's debug log; Output decides where the lines go.
    /// </summary>
    public static class Debug
    {
        public static Action<string> Output { get; set; } = message => Trace.WriteLine(message);

        public static void WriteLine(string message)
        {
            Output?.Invoke(message);
        }
    }
}
