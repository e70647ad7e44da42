// Stand-in for Android.Content.Context and ContextWrapper (Mono.Android).
using System;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual Context ApplicationContext => (Context)Host.Application ?? this;

        public virtual AssetManager Assets => AssetManager.Instance;

        public virtual Resources Resources => Resources.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        /// <summary>The app's package: its assembly name, lower case.</summary>
        public virtual string PackageName => ((object)Host.Application ?? this).GetType().Assembly.GetName().Name.ToLowerInvariant();

        public virtual Java.Lang.Object GetSystemService(string name) => Host.GetSystemService(name);

        public virtual Permission CheckSelfPermission(string permission) => Host.CheckPermission(permission);

        public virtual void StartActivity(Intent intent)
        {
            // No flags are checked. Android throws when a non-activity context starts an intent
            // that lacks the NewTask flag.
            Host.StartActivity(intent, -1, null);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    /// <summary>Stand-in for Android.Content.ContentResolver (only handed to Settings.Secure).</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        /// <summary>Opens the file a file:// or path uri names.</summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }
}
