using System.Collections.Generic;

namespace Zaldenia.Core.Localization
{
    /// <summary>
    /// The texts in use, by key; replaced as a whole when translations are loaded.
    /// </summary>
    internal static class Translations
    {
        private static Dictionary<string, string> _texts = new Dictionary<string, string>();

        internal static void Load(Dictionary<string, string> texts)
        {
            _texts = texts;
        }

        internal static bool TryGet(string key, out string text)
        {
            return _texts.TryGetValue(key, out text);
        }
    }
}
