// Stand-in for Android.App.Dialog and AlertDialog (Mono.Android): a window over the activity, listed by Android.Runtime.Host while showing.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        bool created;

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        /// <summary>Whether back cancels the dialog.</summary>
        public bool Cancelable { get; private set; } = true;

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

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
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
        }

        /// <summary>
        /// This only dismisses the dialog. Android would also send a cancel event to a listener,
        /// but this stub has no way to set one.
        /// </summary>
        public virtual void Cancel()
        {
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
