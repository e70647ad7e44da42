/*
 * Marker attribute for classes; it carries no data of its own.
 */
using System;

namespace Zaldenia.Android.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultAttribute : Attribute
    {
		public DefaultAttribute()
		{
		}
    }
}
