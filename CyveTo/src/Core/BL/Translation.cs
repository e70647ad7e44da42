using Zaldenia.Core.Localization;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// One text of the embedded translations file.
    /// </summary>
    public class Translation : Entity, ITranslation
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Language { get; set; }
    }
}
