// Stand-in for the Android system side (activity manager, window manager, permission controller, main looper), driven by the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.Runtime
{
    /// <summary>
    /// What the device drives and reads: the application, the activity stack, open dialogs, implicit intents,
    /// permission answers, message lines and the UI thread.
    /// </summary>
    public static class Host
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Queue<Action> operations = new Queue<Action>();
        static bool busy;

        internal static readonly List<Dialog> OpenDialogs = new List<Dialog>();

        /// <summary>The UI thread's context. Null: work posted to the UI thread goes to SynchronizationContext.Current or runs inline.</summary>
        public static SynchronizationContext UiContext { get; set; }

        public static Application Application { get; internal set; }

        /// <summary>The activity stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => stack;

        public static Activity Top => stack.Count == 0 ? null : stack[stack.Count - 1];

        /// <summary>Dialogs now showing, in the order shown.</summary>
        public static IReadOnlyList<Dialog> Dialogs => OpenDialogs;

        /// <summary>Toast and snackbar lines, oldest first.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>Every implicit intent the app sent, oldest first.</summary>
        public static readonly List<IntentRequest> ImplicitIntents = new List<IntentRequest>();

        /// <summary>Called with each implicit intent; a request with a RequestCode waits for <see cref="SendResult"/>.</summary>
        public static Action<IntentRequest> ImplicitIntentHandler { get; set; }

        /// <summary>Asked for each permission an app requests; null grants all.</summary>
        public static Func<string, bool> PermissionHandler { get; set; }

        public static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        public sealed class IntentRequest
        {
            internal IntentRequest(Intent intent, Activity caller, int requestCode)
            {
                Intent = intent;
                Caller = caller;
                RequestCode = requestCode;
            }

            public Intent Intent { get; }

            public Activity Caller { get; }

            /// <summary>-1 when no result is expected.</summary>
            public int RequestCode { get; }

            public bool Answered { get; internal set; }
        }

        #region UI thread

        public static void Post(Action action)
        {
            var context = UiContext ?? SynchronizationContext.Current;
            if (context == null)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }

        /// <summary>Runs at once on the UI thread, else posts.</summary>
        public static void RunOnUiThread(Action action)
        {
            if (UiContext == null || SynchronizationContext.Current == UiContext)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        #endregion

        #region Device commands

        /// <summary>Creates the application (ctor(IntPtr, JniHandleOwnership) or parameterless) and runs OnCreate.</summary>
        public static Application CreateApplication(Type applicationType)
        {
            var ctor = applicationType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            var application = ctor != null
                ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                : (Application)Activator.CreateInstance(applicationType, true);
            application.OnCreate();
            return application;
        }

        /// <summary>Starts an activity as the launcher does, in a new task, and returns the front activity.</summary>
        public static Activity StartLauncher(Type activityType)
        {
            var intent = new Intent(Application.Context, activityType).SetAction(Intent.ActionMain);
            Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            return Top;
        }

        /// <summary>The back key: cancels a waiting picker, else goes to the front dialog, else to the front activity.</summary>
        public static void Back()
        {
            var waiting = ImplicitIntents.LastOrDefault(r => r.RequestCode >= 0 && !r.Answered);
            if (waiting != null)
            {
                SendResult(waiting, Result.Canceled, null);
            }
            else if (OpenDialogs.Count > 0)
            {
                OpenDialogs[OpenDialogs.Count - 1].OnBackPressed();
            }
            else
            {
                Top?.OnBackPressed();
            }
        }

        /// <summary>Answers an implicit intent sent for a result: the caller restarts and gets OnActivityResult.</summary>
        public static void SendResult(IntentRequest request, Result result, Intent data)
        {
            request.Answered = true;
            var caller = request.Caller;
            if (caller == null || request.RequestCode < 0 || !stack.Contains(caller))
            {
                return;
            }

            Run(() =>
            {
                var top = caller == Top;
                if (top)
                {
                    caller.PerformStart();
                }

                caller.PerformActivityResult(request.RequestCode, result, data);
                if (top)
                {
                    caller.PerformResume();
                }
            });
        }

        #endregion

        #region Activity manager

        /// <summary>Runs one stack operation after the one in progress, as Android's asynchronous activity manager would.</summary>
        static void Run(Action operation)
        {
            operations.Enqueue(operation);
            if (busy)
            {
                return;
            }

            busy = true;
            try
            {
                while (operations.Count > 0)
                {
                    operations.Dequeue()();
                }
            }
            finally
            {
                operations.Clear();
                busy = false;
            }
        }

        internal static void StartActivity(Intent intent, int requestCode, Activity caller)
        {
            if (intent.Component == null)
            {
                var request = new IntentRequest(intent, caller, requestCode);
                ImplicitIntents.Add(request);
                if (requestCode >= 0 && caller != null && caller == Top)
                {
                    Run(caller.PerformStop);
                }

                ImplicitIntentHandler?.Invoke(request);
                return;
            }

            Run(() => Launch(intent, requestCode, caller));
        }

        static void Launch(Intent intent, int requestCode, Activity caller)
        {
            var previous = Top;
            var cleared = new List<Activity>();
            if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask))
            {
                cleared.AddRange(stack);
            }
            else if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                var index = stack.FindLastIndex(a => a.GetType() == intent.Component);
                if (index >= 0)
                {
                    cleared.AddRange(stack.Skip(index));
                }
            }

            if (previous != null && !cleared.Contains(previous) && IsNoHistory(previous))
            {
                cleared.Add(previous);
            }

            previous?.PerformPause();

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Caller = requestCode >= 0 ? caller : null;
            activity.RequestCode = requestCode;
            foreach (var old in cleared)
            {
                old.IsFinishing = true;
                stack.Remove(old);
            }

            stack.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformResume();
            }

            if (previous != null && !cleared.Contains(previous))
            {
                previous.PerformStop();
            }

            for (var i = cleared.Count - 1; i >= 0; i--)
            {
                Destroy(cleared[i]);
            }
        }

        static bool IsNoHistory(Activity activity) =>
            activity.Intent?.Flags.HasFlag(ActivityFlags.NoHistory) == true ||
            (activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory ?? false);

        internal static void Finish(Activity activity)
        {
            Run(() => Remove(activity));
        }

        internal static void FinishAffinity(Activity activity)
        {
            var index = stack.IndexOf(activity);
            var finished = stack.Take(index + 1).Reverse().ToList();
            foreach (var a in finished)
            {
                a.IsFinishing = true;
                a.Caller = null;
            }

            Run(() => finished.ForEach(Remove));
        }

        /// <summary>Takes a finished activity off the stack, hands its result to its caller and resumes the one below.</summary>
        static void Remove(Activity activity)
        {
            if (!stack.Contains(activity))
            {
                return;
            }

            var wasTop = activity == Top;
            activity.PerformPause();
            stack.Remove(activity);
            var below = wasTop ? Top : null;
            var caller = activity.Caller != null && stack.Contains(activity.Caller) ? activity.Caller : null;
            if (below != null && !below.IsFinishing)
            {
                below.PerformStart();
            }

            caller?.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (below != null && !below.IsFinishing)
            {
                below.PerformResume();
            }

            Destroy(activity);
        }

        static void Destroy(Activity activity)
        {
            activity.PerformDestroy();
            foreach (var dialog in OpenDialogs.Where(d => d.Context == activity).ToList())
            {
                dialog.Hide();
            }
        }

        #endregion

        #region Permissions and services

        /// <summary>Permissions a phone grants as one group: fine location brings coarse location.</summary>
        static readonly string[][] PermissionGroups = { new[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation } };

        /// <summary>Asks the device for each permission not yet granted, then answers through OnRequestPermissionsResult.</summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = new Permission[permissions.Length];
            for (var i = 0; i < permissions.Length; i++)
            {
                if (!GrantedPermissions.Contains(permissions[i]) && (PermissionHandler?.Invoke(permissions[i]) ?? true))
                {
                    GrantedPermissions.Add(permissions[i]);
                    GrantedPermissions.UnionWith(PermissionGroups.Where(g => g.Contains(permissions[i])).SelectMany(g => g));
                }

                results[i] = CheckPermission(permissions[i]);
            }

            Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal static Permission CheckPermission(string permission) =>
            GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        internal static Java.Lang.Object GetSystemService(string name) =>
            name == Context.InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;

        internal static View FindView(View root, int id)
        {
            if (root == null || root.Id == id)
            {
                return root;
            }

            if (root is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    var found = FindView(group.GetChildAt(i), id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
