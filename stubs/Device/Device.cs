// The device: does the Android host's part for the app (starts it, runs its UI thread, shows the screen as text, takes a person's input).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GmsMapView = Android.Gms.Maps.MapView;
using LatLng = Android.Gms.Maps.Model.LatLng;

namespace Stubs
{
    /// <summary>
    /// The phone the app runs on. Each command waits until the UI thread is idle and returns what the screen then
    /// shows; views a person can tap or type in are numbered [N].
    /// </summary>
    public sealed class Device
    {
        readonly object gate = new object();
        readonly UiThread ui;
        readonly List<View> numbered = new List<View>();
        readonly StringBuilder notes = new StringBuilder();
        readonly List<Intent> intents = new List<Intent>();
        Dictionary<int, string> resourceNames;
        int messagesSeen;
        bool denying, refused;
        string shown;

        Device()
        {
            ui = new UiThread(e => Note("crash: " + e));
        }

        /// <summary>The implicit intents the app sent out, oldest first.</summary>
        public IReadOnlyList<Intent> Intents
        {
            get
            {
                lock (notes)
                {
                    return intents.ToList();
                }
            }
        }

        /// <summary>True once the app has no activity left (back from the first screen).</summary>
        public bool Closed => Host.Activities.Count == 0;

        /// <summary>Starts the app with its data in the folder (a new temporary folder when null).</summary>
        public static Device Start(string dataDir)
        {
            var folder = Path.GetFullPath(dataDir ?? Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(folder);
            Phone.DataFolder = folder;
            Environment.SetEnvironmentVariable("HOME", folder);

            if (!(HttpClient.DefaultProxy is PhoneNetwork))
            {
                HttpClient.DefaultProxy = new PhoneNetwork(HttpClient.DefaultProxy);
            }

            var device = new Device();
            Host.UiContext = device.ui;
            Host.ImplicitIntentHandler = device.OnIntent;
            Host.PermissionHandler = device.OnPermission;

            var types = Assembly.Load("CyveTo").GetTypes();
            var application = types.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var launcher = types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            device.resourceNames = types.Where(t => t.DeclaringType?.Name == "Resource" && t.DeclaringType.Assembly == application.Assembly)
                .SelectMany(t => t.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)).Select(f => (Id: (int)f.GetValue(null), Name: "@" + t.Name.ToLowerInvariant() + "/" + f.Name)))
                .GroupBy(i => i.Id).ToDictionary(g => g.Key, g => g.First().Name);
            device.Run(() =>
            {
                // One application a process, as on Android: a second start in the same process reuses it.
                if (!application.IsInstanceOfType(Host.Application))
                {
                    Host.CreateApplication(application);
                }

                device.Note("== " + launcher.Name + " (starting window, theme " + launcher.GetCustomAttribute<ActivityAttribute>().Theme + ") ==");
                if (Host.StartLauncher(launcher)?.GetType() == launcher)
                {
                    device.Note(device.Render(out _).TrimEnd());
                }
            });
            return device;
        }

        /// <summary>The phone's network for web requests: while it is off, none reaches a host.</summary>
        sealed class PhoneNetwork : IWebProxy
        {
            readonly IWebProxy online;

            public PhoneNetwork(IWebProxy online)
            {
                this.online = online;
            }

            public ICredentials Credentials { get; set; }

            /// <summary>
            /// While the network is off, requests go through a proxy named under .invalid, a name
            /// reserved never to resolve, so each request fails at name lookup.
            /// </summary>
            public System.Uri GetProxy(System.Uri destination) => Phone.IsConnected ? online.GetProxy(destination) : new System.Uri("http://no-network.invalid");

            public bool IsBypassed(System.Uri host) => Phone.IsConnected && online.IsBypassed(host);
        }

        #region Commands

        /// <summary>A tap: touch down and up; when the touch is not taken, the click.</summary>
        public string Tap(int n)
        {
            var view = Numbered<View>(n);
            return Do(() =>
            {
                var position = (view.Width / 2f, view.Height / 2f);
                // The touch goes straight to this view at its centre, not down through the window
                // from its root as on Android.
                view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, position));
                if (!view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, position)))
                {
                    view.PerformClick();
                }
            });
        }

        public string Type(int n, string text)
        {
            var view = Numbered<EditText>(n);
            // The whole text is set at once and raises one TextChanged, where typing on a phone
            // changes it key by key.
            return Do(() => view.Text = text);
        }

        /// <summary>The back key: cancels a waiting picker, else dismisses the front dialog, else goes to the front activity.</summary>
        public string Back() => Do(Host.Back);

        /// <summary>Answers the waiting camera or gallery request with the image file.</summary>
        public string Pick(string file)
        {
            var path = Path.GetFullPath(file);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("no file " + path);
            }

            var request = Host.ImplicitIntents.LastOrDefault(r => r.RequestCode >= 0 && !r.Answered) ?? throw new InvalidOperationException("nothing waits for a picture");
            return Do(() =>
            {
                var intent = request.Intent.Action == Intent.ActionChooser ? (Intent)request.Intent.GetParcelableExtra(Intent.ExtraIntent) : request.Intent;
                if (intent.Action == MediaStore.ActionImageCapture)
                {
                    File.Copy(path, ((Android.Net.Uri)intent.GetParcelableExtra(MediaStore.ExtraOutput)).Path, true);
                    Host.SendResult(request, Result.Ok, null);
                }
                else
                {
                    Host.SendResult(request, Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("file://" + path)));
                }
            });
        }

        /// <summary>A tap on map N at the position; the camera moves there first.</summary>
        public string Map(int n, double latitude, double longitude)
        {
            var map = Numbered<GmsMapView>(n).Map ?? throw new InvalidOperationException("the map is not ready");
            var point = new LatLng(latitude, longitude);
            return Do(() =>
            {
                map.DragTo(point);
                map.PerformClick(point);
            });
        }

        /// <summary>A new position fix of the phone.</summary>
        public string Gps(double latitude, double longitude) => Do(() =>
        {
            Phone.Location = new Xamarin.Essentials.Location(latitude, longitude);
            foreach (var map in Views().OfType<GmsMapView>().Where(m => m.Map != null))
            {
                map.Map.ChangeMyLocation(new Android.Locations.Location("gps") { Latitude = latitude, Longitude = longitude });
            }
        });

        public string Network(bool on) => Do(() => Phone.IsConnected = on);

        /// <summary>List N scrolled to its end.</summary>
        public string Scroll(int n)
        {
            var list = Numbered<RecyclerView>(n);
            return Do(list.ScrollToEnd);
        }

        /// <summary>List N pulled down: the pull-to-refresh layout around it refreshes.</summary>
        public string Pull(int n)
        {
            var list = Numbered<RecyclerView>(n);
            var layout = list.Parent as Android.Support.V4.Widget.SwipeRefreshLayout ?? throw new InvalidOperationException("list " + n + " has no pull to refresh");
            return Do(layout.PullToRefresh);
        }

        /// <summary>Refuses the permissions asked for by the next command.</summary>
        public string Deny()
        {
            denying = true;
            return Screen();
        }

        public string Screen()
        {
            lock (gate)
            {
                WaitIdle();
                return Render(out shown);
            }
        }

        /// <summary>Ends the app as the phone does when it stops the process: every activity goes, then the UI thread.</summary>
        public void Quit()
        {
            lock (gate)
            {
                Run(() => Host.Top?.FinishAffinity());
                WaitIdle();
                Host.UiContext = null;
                Host.ImplicitIntentHandler = null;
                Host.PermissionHandler = null;
                ui.Stop();
            }
        }

        /// <summary>The screen when it changed since last shown and the UI thread is idle; else null.</summary>
        internal string Changed()
        {
            if (!Monitor.TryEnter(gate))
            {
                return null;
            }

            try
            {
                if (!ui.IsQuiet(300))
                {
                    return null;
                }

                var text = Render(out var screen);
                if (text == screen && screen == shown)
                {
                    return null;
                }

                shown = screen;
                return text;
            }
            finally
            {
                Monitor.Exit(gate);
            }
        }

        string Do(Action action)
        {
            lock (gate)
            {
                Run(action);
                WaitIdle();
                if (refused)
                {
                    denying = refused = false;
                }

                return Render(out shown);
            }
        }

        /// <summary>Runs on the UI thread; what the app throws is a crash, shown with the next screen.</summary>
        void Run(Action action)
        {
            try
            {
                ui.Send(_ => action(), null);
            }
            catch (Exception e)
            {
                Note("crash: " + e);
            }
        }

        /// <summary>View N of the screen last shown.</summary>
        T Numbered<T>(int n) where T : View
        {
            lock (gate)
            {
                return n >= 1 && n <= numbered.Count ? numbered[n - 1] as T ?? throw new ArgumentException("view " + n + " is no " + typeof(T).Name) : throw new ArgumentException("no view " + n);
            }
        }

        #endregion

        #region Host callbacks

        void OnIntent(Host.IntentRequest request)
        {
            lock (notes)
            {
                intents.Add(request.Intent);
            }

            Note("intent: " + request.Intent + (request.RequestCode >= 0 ? " (waiting for a result: pick FILE or back)" : ""));
        }

        bool OnPermission(string permission)
        {
            Note((denying ? "permission refused: " : "permission granted: ") + permission);
            refused |= denying;
            return !denying;
        }

        void Note(string line)
        {
            lock (notes)
            {
                notes.AppendLine(line);
            }
        }

        /// <summary>Waits till no work has come for 0.3 s, 2 s while the app awaits something, at most 10 s (a timer may keep posting).</summary>
        void WaitIdle()
        {
            var start = Environment.TickCount64;
            while (!ui.IsQuiet(ui.Awaiting ? 2000 : 300) && Environment.TickCount64 - start < 10000)
            {
                Thread.Sleep(20);
            }
        }

        #endregion

        #region Screen

        /// <summary>The notes since last time, then the front activity and open dialogs; only the front window's views are numbered.</summary>
        string Render(out string screen)
        {
            var text = new StringBuilder();
            ui.Quiet(() =>
            {
                numbered.Clear();
                var top = Host.Top;
                var dialogs = Host.Dialogs.Where(d => d.IsShowing).ToList();
                text.AppendLine("== " + (top == null ? "no activity: the app is closed" : top.GetType().Name) + " ==");
                if (top != null)
                {
                    Write(text, top.Window.DecorView, -1, dialogs.Count == 0);
                }

                foreach (var dialog in dialogs)
                {
                    text.AppendLine("== dialog " + dialog.GetType().Name + " ==");
                    Write(text, dialog.Window.DecorView, -1, dialog == dialogs[dialogs.Count - 1]);
                }

                while (messagesSeen < Host.Messages.Count)
                {
                    Note("message: " + Host.Messages[messagesSeen++]);
                }
            });
            screen = text.ToString();
            lock (notes)
            {
                text.Insert(0, notes.ToString());
                notes.Clear();
            }

            return text.ToString();
        }

        void Write(StringBuilder text, View view, int depth, bool front)
        {
            // A view moved out of its parent (a panel parked below the screen) or fully transparent is not seen.
            if (view.Visibility != ViewStates.Visible || view.Alpha == 0 || (view.Parent is View parent && parent.Height > 0 && Math.Abs(view.TranslationY) >= parent.Height))
            {
                return;
            }

            if (depth >= 0)
            {
                text.Append(' ', depth * 2);
                if (front && view.Enabled && (view.Clickable || view is EditText || view is CompoundButton || view is GmsMapView || view is RecyclerView || view is WebView))
                {
                    numbered.Add(view);
                    text.Append('[').Append(numbered.Count).Append("] ");
                }

                text.Append(view.GetType().Name.Split('`')[0]);
                Describe(text, view);
                text.AppendLine(view.Enabled ? "" : " (disabled)");
            }

            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    Write(text, group.GetChildAt(i), depth + 1, front);
                }
            }

            if (view is GmsMapView map && map.Map != null)
            {
                foreach (var marker in map.Map.Markers)
                {
                    text.Append(' ', depth * 2 + 2).Append("marker ").Append(Quote(marker.Title)).Append(" at ").Append(Position(marker.Position))
                        .AppendLine(marker.IsInfoWindowShown ? " (info window open)" : "");
                }
            }
        }

        void Describe(StringBuilder text, View view)
        {
            switch (view)
            {
                case TextView textView:
                    if (textView.Text.Length > 0)
                    {
                        text.Append(' ').Append(Quote(textView.InputType.HasFlag(InputTypes.TextVariationPassword) ? new string('•', textView.Text.Length) : textView.Text));
                    }

                    if (!string.IsNullOrEmpty(textView.Hint))
                    {
                        text.Append(" hint=").Append(Quote(textView.Hint));
                    }

                    if (textView is CompoundButton button)
                    {
                        text.Append(button.Checked ? " checked" : " unchecked");
                    }

                    break;
                case ImageView image when image.ImageSource != null:
                    text.Append(" image=").Append(Source(image.ImageSource));
                    break;
                case WebView web:
                    text.Append(' ').Append(Quote(web.Html == null ? web.Url : WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(web.Html, "<(style|script)[^>]*>.*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline), @"\s+", " ")).Trim()));
                    break;
                case RecyclerView list:
                    text.Append(" rows=").Append(list.GetAdapter()?.ItemCount ?? 0);
                    break;
                case GmsMapView map when map.Map != null:
                    text.Append(" camera=").Append(Position(map.Map.CameraPosition.Target)).Append(" zoom=").Append(map.Map.CameraPosition.Zoom);
                    break;
            }
        }

        string Source(object source)
        {
            switch (source)
            {
                case byte[] bytes:
                    return bytes.Length + " bytes";
                case int id:
                    return resourceNames.TryGetValue(id, out var name) ? name : "#" + id.ToString("x");
                case BitmapDrawable drawable when drawable.Bitmap != null:
                    return Source(drawable.Bitmap);
                case Bitmap bitmap when !(bitmap.Source is Bitmap):
                    return "bitmap " + Source(bitmap.Source);
                default:
                    return Regex.Replace(source.ToString(), "0x7f[0-9a-f]{6}", m => Source(Convert.ToInt32(m.Value, 16)));
            }
        }

        static string Quote(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }

            value = value.Replace("\r", "").Replace("\n", "\\n");
            return "\"" + (value.Length > 120 ? value.Substring(0, 120) + "…" : value) + "\"";
        }

        static string Position(LatLng point) => FormattableString.Invariant($"{point.Latitude:0.######},{point.Longitude:0.######}");

        IEnumerable<View> Views()
        {
            var roots = Host.Activities.Select(a => a.Window.DecorView).Concat(Host.Dialogs.Select(d => d.Window.DecorView));
            var stack = new Stack<View>(roots);
            while (stack.Count > 0)
            {
                var view = stack.Pop();
                yield return view;
                for (var i = 0; view is ViewGroup group && i < group.ChildCount; i++)
                {
                    stack.Push(group.GetChildAt(i));
                }
            }
        }

        #endregion

        /// <summary>
        /// The app's main thread: one thread working through a queue, the SynchronizationContext that
        /// RunOnUiThread, Host.Post and awaits come back to.
        /// </summary>
        sealed class UiThread : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback Callback, object State, bool Quiet)> queue = new BlockingCollection<(SendOrPostCallback, object, bool)>();
            readonly Thread thread;
            readonly Action<Exception> crashed;
            int pending, operations;
            long lastWork = Environment.TickCount64;

            public UiThread(Action<Exception> crashed)
            {
                this.crashed = crashed;
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }

            /// <summary>True while an async void method of the app is under way (an await on the network or a dialog).</summary>
            public bool Awaiting => Volatile.Read(ref operations) > 0;

            /// <summary>No work queued, none run for the settle time.</summary>
            public bool IsQuiet(int settle) => Volatile.Read(ref pending) == 0 && Environment.TickCount64 - Interlocked.Read(ref lastWork) >= settle;

            public override void Post(SendOrPostCallback d, object state)
            {
                Add(d, state, false);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                Run(d, state, false);
            }

            /// <summary>Runs on the UI thread without counting as the app's work.</summary>
            public void Quiet(Action action)
            {
                Run(_ => action(), null, true);
            }

            public void Stop()
            {
                queue.CompleteAdding();
            }

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted()
            {
                Interlocked.Increment(ref operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref operations);
            }

            /// <summary>Queues the work; false once the thread has stopped.</summary>
            bool Add(SendOrPostCallback d, object state, bool quiet)
            {
                if (queue.IsAddingCompleted)
                {
                    return false;
                }

                if (!quiet)
                {
                    Interlocked.Increment(ref pending);
                }

                queue.Add((d, state, quiet));
                return true;
            }

            void Run(SendOrPostCallback d, object state, bool quiet)
            {
                if (Thread.CurrentThread == thread)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    var added = Add(_ =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, null, quiet);
                    if (added)
                    {
                        done.Wait();
                    }

                    if (error != null)
                    {
                        ExceptionDispatchInfo.Capture(error).Throw();
                    }
                }
            }

            void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state, quiet) in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        // Android ends the process when an exception is left unhandled on the main
                        // thread; here it is noted as a crash and the loop goes on with the next
                        // work.
                        crashed(e);
                    }

                    if (!quiet)
                    {
                        Interlocked.Exchange(ref lastWork, Environment.TickCount64);
                        Interlocked.Decrement(ref pending);
                    }
                }
            }
        }
    }
}
