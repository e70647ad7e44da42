using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Names the translation key whose text is written into the string property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TranslateAttribute : Attribute
    {
        public TranslateAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
