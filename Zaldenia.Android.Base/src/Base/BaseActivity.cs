/*
 * Ties an Android activity to a view model of type T. OnCreate restores the navigation id, obtains
 * the view model, sets up permissions and culture, builds the views through CreateUI and starts
 * LoadData, which waits for the model's load task before running DataLoaded on the UI thread;
 * later resumes may reload the model. The loader and alert dialogs, permission requests and stack
 * closing are offered through IBaseActivity. Closing works by chaining results: a finishing
 * activity returns an Ok intent with a close flag and an optional target view type, and each
 * parent decides in OnActivityResult whether to close as well.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.Permissions;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Views;
using Java.Util;
using System.Runtime.CompilerServices;
using static Zaldenia.Android.Base.Permissions.PermissionManager;
using Debug = Zaldenia.Core.Common.Debug;
using Zaldenia.Core.ViewModels;
using System.Linq;
using System.Reflection;
using Zaldenia.Core.Attributes;
using System;
using Android.Content;
using System.Collections.Generic;
using System.Diagnostics;

namespace Zaldenia.Android.Base.Base
{
    public abstract partial class BaseActivity<T> : AppCompatActivity, IBaseActivity where T : ViewModel
    {
        /// <summary>
        /// Reused loader dialog; DismissLoader sets it back to null, so the next ShowLoader asks
        /// BaseApplication for a new one.
        /// </summary>
        private CoreLoaderDialog _loader;
        /// <summary>
        /// Replaced by a new dialog from BaseApplication on every ShowAlert call.
        /// </summary>
        private CoreAlertDialog _alert;
        /// <summary>
        /// Marks a root activity: in OnActivityResult a -1 target, or a string target reaching an
        /// activity whose view type is not a Type, closes this activity only when this is false.
        /// </summary>
        protected bool IsMain = false;
        /// <summary>
        /// Read from the NAVIGATIONGUID intent extra, or from saved state when that extra is blank;
        /// OnSaveInstanceState writes it back so it survives recreation.
        /// </summary>
        protected string NavigationGuid;
        /// <summary>
        /// False until the first OnResume, so that resume does not reload data that LoadData is
        /// already loading.
        /// </summary>
        private bool _isLoaded = false;

        protected T ViewModel
        {
            set; get;
        }

        /// <summary>
        /// When true, the open and back transitions are replaced by no animation through
        /// OverridePendingTransition(0, 0).
        /// </summary>
        protected virtual bool OverrideTransitions { get; }

        /// <summary>
        /// Created in OnCreate only after a view model has been obtained, so it stays null if
        /// OnCreate returned early.
        /// </summary>
        public PermissionManager PermissionManager = null;
        /// <summary>
        /// When true, LoadData also awaits ViewModel.PostLoad after DataLoaded has been handed to
        /// the UI thread.
        /// </summary>
        protected bool DoPostLoad { get; set; } = true;
        /// <summary>
        /// ShowLoader reads this when its UI callback runs, not when it is called, so switching it
        /// off right after OnCreate still suppresses the loader.
        /// </summary>
        protected bool EnabledLoader { get; set; } = true;
        /// <summary>
        /// Arguments of the latest RequestPermissions call; OnPermissionChanged reports to its
        /// callback, so a newer request replaces the callback of an older one.
        /// </summary>
        private RequestPermissionEventArgs _requestArgs = null; 
        /// <summary>
        /// Manifest permission names for the current request, rebuilt on each RequestPermissions
        /// call and kept free of duplicates by AddPermission.
        /// </summary>
        private List<string> _permissions = new List<string>();

        /// <summary>
        /// Raised once an Ok IMAGEPICKER result has been turned into media arguments.
        /// </summary>
        public event EventHandler<MediaInteractionPickedEventArgs> ImageSelected;

        /// <summary>
        /// Order matters: the navigation id and view model must exist before permissions, culture
        /// and views are set up, and CreateUI runs before LoadData so the views exist when
        /// DataLoaded fires.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if(OverrideTransitions)
            {
                this.OverridePendingTransition(0, 0);
            }

            BaseApplication.CurrentActivity = this;
            NavigationGuid = Intent.GetStringExtra(Constants.NAVIGATIONGUID);

            // The intent extra wins; the saved value is only a fallback when the activity is
            // recreated from saved state, and it defaults to an empty string.
            if (savedInstanceState != null && string.IsNullOrWhiteSpace(NavigationGuid))
            {
                NavigationGuid = savedInstanceState.GetString(Constants.SAVEDNAVIGATIONGUID, "");
            }

            ViewModel = GetViewModel();

            // Nothing below can work without a view model, so the app is restarted through
            // BaseApplication and the rest of setup, including the permission manager, is skipped.
            if (ViewModel == null)
            {
                (Application as BaseApplication)?.RestartApp(null);
                return;
            }

            InitializePermissionManager();
            SetCurrentCulture();
            CreateUI(savedInstanceState);
            LoadData();
        }

        /// <summary>
        /// Required by IBaseActivity; takes the base back handling and the same transition
        /// suppression as the parameterless override.
        /// </summary>
        public void OnBackPressed(bool force)
        {
            base.OnBackPressed();

            if (OverrideTransitions)
            {
                this.OverridePendingTransition(0, 0);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            if (OverrideTransitions)
            {
                this.OverridePendingTransition(0, 0);
            }
        }

        /// <summary>
        /// Hook that runs before CreateUI; empty by default.
        /// </summary>
        protected virtual void SetCurrentCulture()
        {
        }

        /// <summary>
        /// Builds the views; called once from OnCreate, before LoadData starts, with the saved
        /// state passed through.
        /// </summary>
        protected abstract void CreateUI(Bundle savedInstanceState = null);

        /// <summary>
        /// Posted to the UI thread so callers on any thread can use it; nothing is shown once the
        /// activity is finishing.
        /// </summary>
        public void ShowAlert(DialogRequestEventArgs args)
        {
            RunOnUiThread(() =>
            {
                if(!IsFinishing)
                {
                    _alert = BaseApplication.GetAlert();
                    _alert.SetData(args);
                    _alert.Show();
                }
            });
        }

        /// <summary>
        /// Shows the loader only when the view model and the event both report loading, the
        /// activity is not finishing and the loader is enabled; any other combination dismisses it.
        /// For example, args.IsLoading true while ViewModel.IsLoading is already false hides the
        /// loader. An existing dialog is reused and only its text is updated.
        /// </summary>
        public void ShowLoader(OnIsLoadingChangedEventArgs args)
        {
            RunOnUiThread(() =>
            {
                if(ViewModel.IsLoading && args.IsLoading && !IsFinishing && EnabledLoader)
                {
                    if (_loader == null)
                    {
                        _loader = BaseApplication.GetLoader();
                    }

                    _loader.Text = args.LoaderText;
                    _loader.Show();
                }
                else
                {
                    DismissLoader();
                }
            });
        }

        /// <summary>
        /// Does nothing when no loader exists or the activity is finishing; otherwise the dismissal
        /// and the reset to null happen together on the UI thread. Exceptions while posting are
        /// ignored.
        /// </summary>
        public void DismissLoader()
        {
            try
            {
                if(_loader != null && !IsFinishing)
                {
                    RunOnUiThread(() =>
                    {
                        _loader?.Dismiss();
                        _loader = null;
                    });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Called on the UI thread once ViewModel.LoadTask has completed.
        /// </summary>
        protected abstract void DataLoaded();

        /// <summary>
        /// Called after a resume-triggered Reload has completed; empty by default.
        /// </summary>
        virtual protected void DataReloaded()
        {

        }

        /// <summary>
        /// Async void, so OnCreate continues at the first await; DataLoaded is posted to the UI
        /// thread after the load task finishes, and PostLoad starts only after that post.
        /// </summary>
        private async void LoadData()
        {
            if (ViewModel != null)
            {
                await ViewModel.LoadTask;

                RunOnUiThread(DataLoaded);

                if (DoPostLoad)
                {
                    await ViewModel.PostLoad();
                }
            }
            else
            {
                Log("ViewModel is null");
            }
        }

        /// <summary>
        /// Pairs with the fallback in OnCreate that reads this value when the intent extra is
        /// blank.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString(Constants.SAVEDNAVIGATIONGUID, NavigationGuid);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Makes this the current activity again each time it becomes visible and notifies
        /// BaseApplication; the log uses the second dot-separated segment of the class name.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            BaseApplication.CurrentActivity = this;
            BaseApplication.ActivityStarted();
            Log($"{BaseApplication.CurrentActivity.Class.ToString().Split('.')[1]}");
        }

        /// <summary>
        /// The first resume after creation only sets _isLoaded, since LoadData handles the initial
        /// load. Later resumes reload when the model is NotLoaded or its load task has finished, so
        /// no reload starts while the first load is still running; the keyboard is hidden first and
        /// DataReloaded runs after Reload completes.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            BaseApplication.CurrentActivity = this;
            // Clears any loader still showing when the activity resumes.
            DismissLoader();

            if (!_isLoaded)
            {
                _isLoaded = true;
            }
            else
            {
                if (ViewModel != null)
                {
                    if (ViewModel.State == ViewmodelState.NotLoaded || ViewModel.LoadTask.IsCompleted)
                    {
                        HideKeyboard();
                        await ViewModel.Reload();
                        DataReloaded();
                    }
                }
            }
        }

        /// <summary>
        /// A loader still showing is dismissed before destruction; errors are logged, and
        /// base.OnDestroy sits in finally so the base call happens even if dismissal throws.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                if (_loader?.IsShowing ?? false)
                {
                    _loader?.Dismiss();
                }
            }
            catch(System.Exception e)
            {
                Log(e.Message);
            }
            finally
            {
                base.OnDestroy();
            }
        }

        /// <summary>
        /// By the time this runs the current activity can already be the next one, set by its
        /// OnStart, so the log may name that activity.
        /// </summary>
        protected override void OnStop()
        {
            if(BaseApplication.CurrentActivity != null)
            {
                Log($"{BaseApplication.CurrentActivity.Class.ToString().Split('.')[1]}");
            }

            BaseApplication.ActivityStopped();
            base.OnStop();
        }

        /// <summary>
        /// Finishes with an Ok result whose close flag is set but with no target view type; a
        /// parent reading it in OnActivityResult matches no case and stays open.
        /// </summary>
        public void Close()
        {
            Log("Close");
            DoClose();
        }

        /// <summary>
        /// Finishes and asks each parent to keep closing until one matches viewType: an int travels
        /// as its decimal text, a Type as its full name and a string as it is.
        /// </summary>
        public void Close(object viewType)
        {
            Log($"Close to ViewType: {viewType.GetType().FullName}");
            DoClose(viewType);
        }

        /// <summary>
        /// Any other argument type, and null, adds no target view type; Result.Ok together with
        /// NAVIGATIONCLOSESTACK is what the parent's OnActivityResult checks for.
        /// </summary>
        private void DoClose(object viewType = null)
        {
            var intent = new Intent();

            switch(viewType)
            {
                case int t:
                    intent.PutExtra(Constants.NAVIGATIONCLOSESTACK_VIEWTYPE, t.ToString());
                    break;

                case Type t:
                    intent.PutExtra(Constants.NAVIGATIONCLOSESTACK_VIEWTYPE, t.FullName);
                    break;

                case string t:
                    intent.PutExtra(Constants.NAVIGATIONCLOSESTACK_VIEWTYPE, t);
                    break;
            }

            intent.PutExtra(Constants.NAVIGATIONCLOSESTACK, true);
            this.SetResult(Result.Ok, intent);

            Finish();
        }

        /// <summary>
        /// Handles two request codes. NAVIGATION results that carry the close flag are checked
        /// against this activity's ViewTypeAttribute to decide whether it closes too and what
        /// target it forwards. IMAGEPICKER results raise ImageSelected and are then forwarded to
        /// the current fragment when this is a menu activity.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == Constants.NAVIGATION)
            {
                if(data != null)
                {
                    var extras = data.Extras;
                    var closeStack = extras.GetBoolean(Constants.NAVIGATIONCLOSESTACK, false);
                    var closeViewType = extras.GetString(Constants.NAVIGATIONCLOSESTACK_VIEWTYPE);

                    Log($"Close: {BaseApplication.CurrentActivity.Class.ToString().Split('.')[1]} request {requestCode} result {resultCode} data {data}");

                    if (resultCode == Result.Ok)
                    {
                        // The attribute is matched by its exact type, so an activity without
                        // ViewTypeAttribute ignores close requests.
                        var customAttributeData = GetType().CustomAttributes.FirstOrDefault(t => t.AttributeType == typeof(ViewTypeAttribute));

                        if (customAttributeData != null)
                        {
                            var viewTypeAttribute = GetType().GetCustomAttribute(customAttributeData.AttributeType) as ViewTypeAttribute;

                            if (closeStack && viewTypeAttribute != null)
                            {
                                Log($"ViewType: {viewTypeAttribute.ViewType} / close view type {closeViewType}");

                                // Numeric targets come from Close(int) or from a numeric target
                                // forwarded by a child.
                                if(int.TryParse(closeViewType, out int numericViewType))
                                {
                                    if (numericViewType != -1)
                                    {
                                        // For example, target "3" reaching an activity whose view
                                        // type is 5 calls Close("3"), so the next parent repeats
                                        // the check, while an activity of view type 3 stays open
                                        // and ends the chain.
                                        if ((int)viewTypeAttribute.ViewType != numericViewType)
                                        {
                                            Close(closeViewType);
                                        }
                                    }
                                    else
                                    {
                                        // A -1 target closes this activity only when it is not
                                        // main, and Close() forwards no target, so the next parent
                                        // stays open.
                                        if(!IsMain)
                                        {
                                            Close();
                                        }
                                    }
                                }
                                else
                                {
                                    switch(closeViewType)
                                    {
                                        case string s:

                                            switch(viewTypeAttribute.ViewType)
                                            {
                                                case Type t:

                                                    // A Type view type must match the target by full
                                                    // name, the form DoClose writes for Type arguments.
                                                    if (t.FullName != s)
                                                    {
                                                        Close(closeViewType);
                                                    }
                                                    break;

                                                default:

                                                    // When the view type is not a Type, a string target
                                                    // cannot be matched, so a non-main activity closes
                                                    // without forwarding a target.
                                                    if(!IsMain)
                                                    {
                                                        Close();
                                                    }
                                                    break;
                                            }

                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log($"{BaseApplication.CurrentActivity.Class.ToString().Split('.')[1]} request {requestCode} result {resultCode} data null");
                }
            }
            else if (requestCode == Constants.IMAGEPICKER)
            {
                if (resultCode == Result.Ok)
                {
                    // The image path is read from the returned intent and converted to media
                    // arguments before the event fires; the fragment then receives the raw result
                    // as well.
                    MediaInteractionPickedEventArgs args = await CoreUtils.ImagePathToMediaInteractionPickedEventArgs(ImageUtils.GetImagePathFromResult(this, data));
                    ImageSelected?.Invoke(this, args);

                    var menuActivity = this as IMenuActivity;
                    menuActivity?.CurrentFragment?.OnParentResult(requestCode, resultCode, data);
                }
            }
        }

        /// <summary>
        /// The handler is removed before it is added so it stays attached only once to this
        /// manager.
        /// </summary>
        private void InitializePermissionManager()
        {
            PermissionManager = new PermissionManager(this);
            PermissionManager.OnPermissionChanged -= OnPermissionChanged;
            PermissionManager.OnPermissionChanged += OnPermissionChanged;
        }

        /// <summary>
        /// Turns the granted manifest names back into PermissionType flags and passes them to the
        /// latest request's callback. Location needs both fine location and network state, matching
        /// how RequestPermissions expands it. Any status other than Granted, including Declined,
        /// reports PermissionType.None. For example, granted Camera and ReadExternalStorage yield
        /// Camera | ReadStorage.
        /// </summary>
        private void OnPermissionChanged(object sender, PermissionArgs e)
        {
            PermissionType permissionTypes = PermissionType.None;

            foreach (string permission in e.Permissions)
            {
                Log(permission);
            }

            switch (e.Status)
            {
                case PermissionStatus.Granted:
                    {
                        if (e.Permissions.Contains(global::Android.Manifest.Permission.Camera))
                        {
                            permissionTypes |= PermissionType.Camera;
                        }


                        if (e.Permissions.Contains(global::Android.Manifest.Permission.ReadExternalStorage))
                        {
                            permissionTypes |= PermissionType.ReadStorage;
                        }

                        if (e.Permissions.Contains(global::Android.Manifest.Permission.WriteExternalStorage))
                        {
                            permissionTypes |= PermissionType.WriteStorage;
                        }

                        if (e.Permissions.Contains(global::Android.Manifest.Permission.AccessFineLocation) && e.Permissions.Contains(global::Android.Manifest.Permission.AccessNetworkState))
                        {
                            permissionTypes |= PermissionType.Location;
                        }

                        if (e.Permissions.Contains(global::Android.Manifest.Permission.WriteContacts))
                        {
                            permissionTypes |= PermissionType.WriteContacts;
                        }

                        if (e.Permissions.Contains(global::Android.Manifest.Permission.WriteSettings))
                        {
                            permissionTypes |= PermissionType.WriteSettings;
                        }
                    }

                    break;

                case PermissionStatus.Declined:

                    break;
            }

            _requestArgs?.Callback?.Invoke(permissionTypes);
        }

        /// <summary>
        /// The null check covers an OnCreate that returned before the manager was created.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionManager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Stores the arguments for OnPermissionChanged, sets the re-request action to open the
        /// settings screen, expands each flag into manifest names and asks the manager to check
        /// them. With no recognized flag the list stays empty and no check is started.
        /// </summary>
        public void RequestPermissions(RequestPermissionEventArgs args)
        {
            _requestArgs = args;
            _permissions.Clear();

            args.OnReRequestPermission = () =>
            {
                InteractionUtils.ShowSettings(this);
            };

            PermissionType permissions = args.PermissionTypes;

            if(permissions.HasFlag(PermissionType.Camera))
            {
                AddPermission(global::Android.Manifest.Permission.Camera);
            }

            if (permissions.HasFlag(PermissionType.WriteStorage))
            {
                AddPermission(global::Android.Manifest.Permission.WriteExternalStorage);
            }

            if (permissions.HasFlag(PermissionType.ReadStorage))
            {
                AddPermission(global::Android.Manifest.Permission.ReadExternalStorage);
            }

            // Location expands to two permissions; OnPermissionChanged reports it only when both
            // are granted.
            if (permissions.HasFlag(PermissionType.Location))
            {
                AddPermission(global::Android.Manifest.Permission.AccessFineLocation);
                AddPermission(global::Android.Manifest.Permission.AccessNetworkState);
            }

            if(permissions.HasFlag(PermissionType.WriteContacts))
            {
                AddPermission(global::Android.Manifest.Permission.WriteContacts);
            }

            if (permissions.HasFlag(PermissionType.WriteSettings))
            {
                AddPermission(global::Android.Manifest.Permission.WriteSettings);
            }

            if(_permissions.Count > 0)
            {
                PermissionManager.CheckPermissions(_permissions);
            }
        }

        private void AddPermission(string permission)
        {
            if (!_permissions.Contains(permission))
            {
                _permissions.Add(permission);
            }
        }

        /// <summary>
        /// Each entry is prefixed with the runtime type's full name and the calling method, so
        /// subclasses log under their own type.
        /// </summary>
        protected void Log(string message)
        {
            // Frame 1 is the caller; frame 0 is this Log method itself.
            StackFrame stackFrame = new StackTrace().GetFrame(1);
            Debug.WriteLine($"[{GetType().FullName}][{stackFrame.GetMethod()}] - {message}");
        }

        /// <summary>
        /// Uses the focused view's window token, or a new unattached view when nothing has focus.
        /// </summary>
        protected void HideKeyboard()
        {
            View view = CurrentFocus ?? new View(this);
            InputMethodManager manager = (InputMethodManager)GetSystemService(InputMethodService);
            manager.HideSoftInputFromWindow(view.WindowToken, 0);
        }

        public void SetTranslucentStatusBar()
        {
            Window.AddFlags(WindowManagerFlags.TranslucentStatus);
        }

        /// <summary>
        /// An alpha of 100 keeps the color's own alpha.
        /// </summary>
        public void SetStatusBarColor(Color color)
        {
            SetStatusBarColor(color, 100);
        }

        public void SetStatusBarColor(Color color, float alpha)
        {
            SetStatusBarColor(color, alpha, false);
        }

        public void SetStatusBarColor(Color color, bool fullscreen)
        {
            SetStatusBarColor(color, 100, fullscreen);
        }

        /// <summary>
        /// Acts only on API level 21 and later, where Window.SetStatusBarColor exists; older
        /// versions are left unchanged. alpha is a percentage: 100 keeps color.A, and any other
        /// value replaces it, e.g. 50 gives (50 / 100) * 255 = 127.5, truncated to 127. With
        /// fullscreen, content is laid out behind the status bar.
        /// </summary>
        private void SetStatusBarColor(Color color, float alpha = 100, bool fullscreen = false)
        {
            int sdk = (int) global::Android.OS.Build.VERSION.SdkInt;

            if (sdk >= 21)
            {
                if (fullscreen)
                {
                    SystemUiFlags flags = SystemUiFlags.LayoutFullscreen | SystemUiFlags.LayoutStable;
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
                }

                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                byte opacity = color.A;

                if (alpha != 100)
                {
                    opacity = (byte)((alpha / 100f) * 255);
                }

                Color statusBarColor = new Color()
                {
                    R = color.R,
                    G = color.G,
                    B = color.B,
                    A = opacity
                };

                Window.SetStatusBarColor(statusBarColor);
            }
        }
    }
}
