// Stand-in for Java.Lang.Object (Mono.Android): the root of every Android type.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        /// <summary>The Java class, named as Xamarin names generated classes ("class crc64....Name").</summary>
        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public sealed class Class : Object
    {
        readonly Type type;

        internal Class(Type type)
        {
            this.type = type;
        }

        public override string ToString() => "class crc64." + type.Name;
    }
}
