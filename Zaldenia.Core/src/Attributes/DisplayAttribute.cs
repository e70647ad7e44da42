using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Names the translation key of an enum value's display title.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayAttribute : Attribute
    {
        public DisplayAttribute(string translationKey)
        {
            TranslationKey = translationKey;
        }

        public string TranslationKey { get; }
    }
}
