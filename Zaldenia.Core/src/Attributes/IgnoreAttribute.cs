using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Keeps an entity class and its subclasses out of table creation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IgnoreAttribute : Attribute
    {
    }
}
