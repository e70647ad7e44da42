namespace Zaldenia.Android.Base.Util.Logging
{
    /// <summary>
    /// Writes framework log lines to the Zaldenia debug output.
    /// </summary>
    public static class Logger
    {
        public static void Log(string tag, string message)
        {
            Zaldenia.Core.Common.Debug.WriteLine($"[{tag}] - {message}");
        }
    }
}
