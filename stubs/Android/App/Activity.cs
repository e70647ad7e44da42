// Stand-in for Android.App.Activity (Mono.Android): a screen whose lifecycle the activity manager in Android.Runtime.Host runs.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        internal const int Destroyed = -1, Initial = 0, Created = 1, Started = 2, Resumed = 3;

        Window window;
        bool stopped;

        internal int State { get; private set; }

        /// <summary>The activity that asked for this one's result, and its request code.</summary>
        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public Application Application => Host.Application;

        public Window Window => window ?? (window = new Window(this));

        /// <summary>
        /// Always null in this stub; Android returns the view that currently has focus.
        /// </summary>
        public View CurrentFocus => null;

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        #region Lifecycle

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnLowMemory()
        {
        }

        #endregion

        #region Navigation

        public override void StartActivity(Intent intent)
        {
            StartActivityForResult(intent, -1);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Host.StartActivity(intent, requestCode, this);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Host.Finish(this);
        }

        public void FinishAffinity()
        {
            Host.FinishAffinity(this);
        }

        /// <summary>
        /// The animations are ignored; Android would use them for the coming transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        #endregion

        public void RunOnUiThread(Action action)
        {
            Host.RunOnUiThread(action);
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public T FindViewById<T>(int id) where T : View => Host.FindView(window?.DecorView, id) as T;

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Host.RequestPermissions(this, permissions, requestCode);
        }

        #region Driven by Host

        internal virtual void DispatchState(int state)
        {
        }

        internal void PerformCreate()
        {
            // Always passes null; Android passes the saved state when it recreates an activity.
            OnCreate(null);
            State = Created;
            DispatchState(Created);
        }

        internal void PerformStart()
        {
            if (State != Created)
            {
                return;
            }

            if (stopped)
            {
                OnRestart();
            }

            OnStart();
            State = Started;
            DispatchState(Started);
        }

        internal void PerformResume()
        {
            if (State != Started)
            {
                return;
            }

            OnResume();
            State = Resumed;
            DispatchState(Resumed);
        }

        internal void PerformPause()
        {
            if (State != Resumed)
            {
                return;
            }

            DispatchState(Started);
            OnPause();
            State = Started;
        }

        internal void PerformStop()
        {
            PerformPause();
            if (State != Started)
            {
                return;
            }

            DispatchState(Created);
            OnStop();
            State = Created;
            stopped = true;
        }

        internal void PerformDestroy()
        {
            PerformStop();
            if (State == Destroyed)
            {
                return;
            }

            DispatchState(Destroyed);
            OnDestroy();
            State = Destroyed;
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        #endregion
    }
}
