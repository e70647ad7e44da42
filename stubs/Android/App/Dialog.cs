// Stand-in for Android.App.Dialog and AlertDialog (Mono.Android): a window over the activity, listed by Android.Runtime.Host while showing.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool created;

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        /// <summary>Whether back (and a touch outside) cancels the dialog.</summary>
        public bool Cancelable { get; private set; } = true;

        public bool CanceledOnTouchOutside { get; private set; } = true;

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        public void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public T FindViewById<T>(int id) where T : View => Host.FindView(Window.DecorView, id) as T;

        public bool RequestWindowFeature(int featureId) => true;

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
            CanceledOnTouchOutside = cancel;
        }

        public virtual void Show()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }

            if (IsShowing)
            {
                return;
            }

            IsShowing = true;
            Host.OpenDialogs.Add(this);
            OnStart();
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide()
        {
            IsShowing = false;
            Host.OpenDialogs.Remove(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            Hide();
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }
    }
}
