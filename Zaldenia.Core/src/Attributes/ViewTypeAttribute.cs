using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Marks a screen as the view of a view type: a view model Type or an int enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewTypeAttribute : Attribute
    {
        public ViewTypeAttribute(object viewType)
        {
            ViewType = viewType;
        }

        public object ViewType { get; }
    }
}
