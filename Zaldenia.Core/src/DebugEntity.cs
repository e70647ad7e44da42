using System;

namespace Zaldenia.Core
{
    /// <summary>
    /// One line of the framework's debug log.
    /// </summary>
    public class DebugEntity
    {
        public DateTime Date { get; set; }
        public string Text { get; set; }

        public static DebugEntity New(string text)
        {
            return new DebugEntity { Date = DateTime.Now, Text = text };
        }
    }
}
