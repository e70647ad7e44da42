// Stand-in for Android.Content.Intent (Mono.Android): an explicit intent names an activity type, an implicit one an action, data and extras.
using System;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

        Bundle extras;

        public Intent()
        {
        }

        /// <summary>
        /// The packageContext argument is ignored and only the type is kept. Android also records
        /// the package of the context.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>The activity type an explicit intent starts; null for an implicit intent.</summary>
        public Type Component { get; set; }

        public string Action { get; set; }

        /// <summary>The app an implicit intent is limited to.</summary>
        public string Package { get; set; }

        public Android.Net.Uri Data { get; set; }

        /// <summary>The MIME type.</summary>
        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        Bundle Bag => extras ?? (extras = new Bundle());

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable[] value) => Put(name, value);

        Intent Put(string name, object value)
        {
            Bag.Put(name, value);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);

        public IParcelable GetParcelableExtra(string name) => extras?.Get(name) as IParcelable;

        /// <summary>Wraps the target in a chooser intent, as Android does.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>
        /// The string holds either cmp= or act=, never both as Android can. The cmp= value is the
        /// bare type name rather than the package and class, and the flags are left out.
        /// </summary>
        public override string ToString() =>
            "Intent { " + (Component != null ? "cmp=" + Component.Name : "act=" + Action) + (Package != null ? " pkg=" + Package : "") + (Data != null ? " dat=" + Data : "") +
            (Type != null ? " typ=" + Type : "") + (extras != null ? " " + extras : "") + " }";
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NoHistory = 0x40000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000
    }
}
