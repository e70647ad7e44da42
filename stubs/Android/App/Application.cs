// Stand-in for Android.App.Application (Mono.Android): the process-wide application context.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static readonly ContextWrapper NoApplication = new ContextWrapper();

        public Application()
        {
            Host.Application = this;
        }

        protected Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Host.Application = this;
        }

        /// <summary>The application context; a bare context before any application is created.</summary>
        public static Context Context => (Context)Host.Application ?? NoApplication;

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnLowMemory()
        {
        }
    }
}
