using System;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleAttribute : Attribute
    {
        public ModuleAttribute(bool singleInstance)
        {
            SingleInstance = singleInstance;
        }

        /// <summary>
        /// When true, Modules.Load skips the module once one instance is loaded.
        /// </summary>
        public bool SingleInstance { get; }
    }
}
