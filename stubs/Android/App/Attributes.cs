// Stand-in for Android.App.ActivityAttribute, ApplicationAttribute and Result (Mono.Android): the manifest the device reads.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>
    /// Unlike Mono.Android's attribute, this one has no settings such as Label or Icon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }
}
