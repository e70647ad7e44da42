/*
 * Class attribute that stores one Type, fixed in the constructor and read back through DialogType.
 */
using System;

namespace Zaldenia.Android.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DialogTypeAttribute : Attribute
    {
        private Type _dialogType;
        public Type DialogType => _dialogType;

        public DialogTypeAttribute(Type dialogType)
        {
            _dialogType = dialogType;
        }
    }
}
