/*
 * Routes requests raised by the core controllers to whichever Android activity is stored in the
 * static CurrentActivity. OnCreate subscribes the handlers to the controllers' static events and
 * starts AppCenter. Navigation requests are resolved by reflection: GetWrapperByAttribute finds
 * the class tagged with a matching ViewTypeAttribute. The result is shown as a fragment inside a
 * menu activity, or started as a new activity through the generic NavigateTo. Back, dialog,
 * interaction and loading requests are forwarded to the current activity. Static helpers pick the
 * alert and loader dialog classes and count started and stopped activities to tell whether the app
 * is in the background.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.Common;
using Zaldenia.Android.Base.Common.Helper;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Java.Lang;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Debug = Zaldenia.Core.Common.Debug;
using Enum = System.Enum;
using Environment = Android.OS.Environment;
using Exception = System.Exception;
using NavigationParameters = Zaldenia.Core.Controllers.NavigationParameters;
using String = System.String;

// ReSharper disable All

namespace Zaldenia.Android.Base.Base
{

    /// <summary>
    /// Base Android Application
    /// Provides basic Zaldenia.ViewModels navigation
    /// All Zaldenia. Android applications have to derive from this Application
    /// </summary>
    public abstract class BaseApplication : Application
    {
        #region Fields & Properties

        /// <summary>
        /// AppCenter API Key, overwrite in custom application
        /// </summary>
        protected abstract string AppCenterKey { get; }

        /// <summary>
        /// Set from outside this class. The handlers below act on whichever activity is stored here
        /// and do nothing when it is null.
        /// </summary>
        public static Activity CurrentActivity { get; set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// The handle and ownership pair is the constructor the Xamarin.Android runtime uses to
        /// wrap the native application object, so every derived application passes it through.
        /// </summary>
        protected BaseApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer) { }

        /// <summary>
        /// Called after every handled navigation request
        /// </summary>
        public abstract void OnNavigation(object sender, NavigationEventArgs e);

        /// <summary>
        /// Application lifecycle event
        /// Initialising Navigation Controls by registering for navigation, back-request and dialog usage
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();

            // The handlers are attached to static controller events and act only through the
            // static CurrentActivity, so every request goes to whichever activity was stored there
            // most recently.
            BaseNavigationController.OnNavigationRequest += OnNavigationRequest;
            BaseNavigationController.OnBackRequest += OnBackRequest;
            DialogController.OnDialogRequest += OnDialogRequest;
            InteractionController.OnInteractionRequest += OnInteractionRequest;
            LoadingStatusController.OnIsLoadingChanged += OnLoadingChanged;

            Zaldenia.Core.Common.Debug.Output = DebugOutput;


            // A blank key makes OnCreate throw after the handlers are attached, so each derived
            // application has to supply a key; otherwise AppCenter starts with both Analytics and
            // Crashes.
            if (!string.IsNullOrWhiteSpace(AppCenterKey))
            {
                AppCenter.Start(AppCenterKey, typeof(Analytics), typeof(Crashes));
                Microsoft.AppCenter.Analytics.Analytics.SetEnabledAsync(true);
            }
            else
            {
                throw new NotImplementedException("AppCenterKey is required!");
            }
        }

        /// <summary>
        /// The Security and Root cases and the default case each end by calling the abstract
        /// OnNavigation, even when no matching view class was found and nothing was shown.
        /// </summary>
        private void OnNavigationRequest(object sender, NavigationEventArgs e)
        {
            Log($"CurrentActivity {CurrentActivity}, {e.NavigationParameters.SourceType}");

            switch (e.NavigationParameters.SourceType)
            {
                // Security navigation restarts the whole app at its launcher activity and hands
                // the navigation ID over as a string extra.
                case NavigationSourceType.Security:
                    RestartApp(e.NavigationParameters.ID.ToString());
                    break;
                case NavigationSourceType.Root:
                    // Root navigation finishes the current activity before starting the target, so
                    // the new activity replaces it rather than stacking on top.
                    CurrentActivity?.Finish();
                    StartNewActivity(e);
                    break;

                default:
                    // Only View requests made while a menu activity is current become fragments;
                    // for example, a View request from a plain activity falls through to
                    // StartNewActivity.
                    if (CurrentActivity is IMenuActivity activity && e.NavigationParameters.SourceType == NavigationSourceType.View)
                    {
                        Log("MenuActivity/Fragment");
                        var type = GetWrapperByAttribute<IBaseFragment>(e.NavigationParameters.ViewType, "IBaseFragment");

                        if (type != null)
                        {
                            // The fragment class is built through its parameterless constructor,
                            // and it gets the navigation ID so it can find its view model.
                            var fragment = (IBaseFragment) Activator.CreateInstance(type);
                            fragment.NavigationGuid = e.NavigationParameters.ID;

                            activity.CurrentFragment = fragment;
                            activity.OnNavigation(fragment, e.NavigationParameters.BaseViewModel.Title);
                        }
                    }
                    else
                    {
                        StartNewActivity(e);
                    }

                    break;
            }

            OnNavigation(sender, e);
        }

        /// <summary>
        /// Resolves the activity class for the view type, then closes the generic NavigateTo over
        /// that runtime type by reflection and passes it the navigation ID. When no class is found,
        /// or no generic NavigateTo is found, nothing is started.
        /// </summary>
        private void StartNewActivity(NavigationEventArgs e)
        {
            Log("BaseActivity");

            var type = GetWrapperByAttribute<IBaseActivity>(e.NavigationParameters.ViewType, "IBaseActivity");
            if (type == null)
                return;

            // The method is searched on the runtime type, so the lookup can pick up a NavigateTo
            // declared on the derived application; the first generic method with that name is
            // used.
            var mi = GetType().GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.IsGenericMethod && i.Name == nameof(NavigateTo));

            mi?.MakeGenericMethod(type).Invoke(this, new object[] {e.NavigationParameters.ID});
        }

        private void OnBackRequest(object sender, BackRequestEventArgs e)
        {
            Log($"{e.Type}");

            switch (e.Type)
            {
                case BackRequestType.Close:
                    (CurrentActivity as IBaseActivity)?.Close();
                    break;
                case BackRequestType.CloseViewType:
                    // Enum view types are unboxed to int before Close is called, so the activity
                    // receives the numeric value; any other view type object is passed unchanged.
                    if (e.ViewType is Enum)
                        (CurrentActivity as IBaseActivity)?.Close((int) e.ViewType);
                    else
                        (CurrentActivity as IBaseActivity)?.Close(e.ViewType);
                    break;
                // System back and user back requests take the same path, calling OnBackPressed
                // with true.
                case BackRequestType.SystemBack:
                case BackRequestType.UserRequest:
                    (CurrentActivity as IBaseActivity)?.OnBackPressed(true);
                    break;
            }
        }

        private void OnDialogRequest(object sender, DialogRequestEventArgs e)
        {
            Log($"{e.Title} - {e.Body}");

            (CurrentActivity as IBaseActivity)?.ShowAlert(e);
        }

        /// <summary>
        /// Returns before the switch when no activity is stored, so in that case even an unknown
        /// interaction type does not reach the throwing default case.
        /// </summary>
        private void OnInteractionRequest(object sender, InteractionRequestEventArgs e)
        {
            if (CurrentActivity == null)
                return;

            switch (e.Type)
            {
                case InteractionType.Permission:
                    (CurrentActivity as IBaseActivity)?.RequestPermissions(e as RequestPermissionEventArgs);
                    break;
                
                case InteractionType.Call:
                    // Each case below first checks the derived argument type; a request whose
                    // arguments do not match its InteractionType is silently ignored.
                    if (e is CallInteractionRequestEventArgs call)
                        InteractionUtils.Call(CurrentActivity, call.Number);
                    break;
                
                case InteractionType.Mail:
                    if (e is MailInteractionRequestEventArgs mail)
                        InteractionUtils.Mail(CurrentActivity, new[] {mail.To}, mail.Subject, mail.Body, "Mail");
                    break;
                
                case InteractionType.Map:
                    if (e is MapInteractionRequestEventArgs map)
                        InteractionUtils.Route(CurrentActivity, map.ToAddress(), map.Lat, map.Long);
                    break;
                
                case InteractionType.Media:
                    if (e is MediaInteractionRequestEventArgs media)
                        DoMediaInteraction(media);
                    break;
                
                case InteractionType.Pdf:
                    if (e is PdfInteractionRequestEventArgs pdf)
                        InteractionUtils.Pdf(CurrentActivity, pdf.Title, pdf.PdfUrl, pdf.PdfBytes);
                    break;

                case InteractionType.Print:
                    if (e is PrintInteractionRequestEventArgs print)
                        InteractionUtils.Print(CurrentActivity, print.Text);
                    break;
                
                case InteractionType.RateApp:
                    // Rating the app needs nothing from the arguments, so it is the only case
                    // without a type check.
                    InteractionUtils.RateApp(CurrentActivity);
                    break;
                
                case InteractionType.Share:
                    if (e is ShareInteractionRequestEventArgs share)
                        InteractionUtils.Share(CurrentActivity, "Share", share.Text, share.Url, share.Image,
                            "share.png");
                    break;
                
                case InteractionType.Url:
                    if (e is UrlInteractionRequestEventArgs url)
                        InteractionUtils.Website(CurrentActivity, url.Url);
                    break;
                
                case InteractionType.Snackbar:
                    if (e is SnackbarInteractionRequestEventArgs snackbar)
                        InteractionUtils.Snackbar(CurrentActivity, snackbar.Message, snackbar.Duration, snackbar.Command, snackbar.CustomType);
                    break;
                
                case InteractionType.OpenApp:
                    if (e is OpenAppInteractionEventArgs openApp)
                        InteractionUtils.OpenApp(CurrentActivity, openApp.PackageName);
                    break;
                
                case InteractionType.Biometrics:
                    if (e is GetAvailableBioMetricsEventArgs biometrics)
                        InteractionUtils.Biometrics(CurrentActivity, biometrics);
                    break;
                
                case InteractionType.FingerprintAuth:
                    if (e is AuthenticateWithBiometricsEventArgs fingerprint)
                        InteractionUtils.AuthWithFingerprint(CurrentActivity, fingerprint);
                    break;

                default:
                    // Any InteractionType without a case here throws, so a new interaction type
                    // needs its own case.
                    throw new NotImplementedException($"{e.Type} is not implemented as an interaction");
            }
        }

        private void OnLoadingChanged(object sender, OnIsLoadingChangedEventArgs e)
        {
            Log($"{e.LoaderText} : {e.IsLoading} : {CurrentActivity?.Class}");

            (CurrentActivity as IBaseActivity)?.ShowLoader(e);
        }

        /// <summary>
        /// Frame 1 of the stack trace is the method that called Log, so each line is tagged with
        /// the runtime class name and the calling handler.
        /// </summary>
        private void Log(string message)
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);

            Zaldenia.Core.Common.Debug.WriteLine($"[{GetType().FullName}][{sf.GetMethod()}] - {message}");
        }

        private static void DebugOutput(string input)
        {
        }

        #endregion

        #region Application

        /// <summary>
        /// Called directly by the Security navigation case and public for other callers; when
        /// navigationGuid is null or blank, no extra is added.
        /// </summary>
        public void RestartApp(string navigationGuid = null)
        {
            // The target is the first type in the derived application's assembly whose
            // ActivityAttribute has MainLauncher set.
            var intent = new Intent(ApplicationContext,
                GetType().Assembly.DefinedTypes
                    .FirstOrDefault(i => (i.GetCustomAttribute(typeof(ActivityAttribute)) as ActivityAttribute)
                        ?.MainLauncher ?? false));

            // NewTask is needed because the intent is started from the application context rather
            // than an activity, and ClearTop removes activities above the target if it already
            // exists.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            
            if (!string.IsNullOrWhiteSpace(navigationGuid))
            {
                intent.PutExtra(Constants.NAVIGATIONGUID, navigationGuid);
            }

            // FinishAffinity closes the current activity and the ones below it in the same task
            // before the launcher activity is started again.
            CurrentActivity?.FinishAffinity();
            StartActivity(intent);
        }

        /// <summary>
        /// Searches the assembly that defines the view type. A Type param selects its own assembly;
        /// any other value, for example an enum member, selects the assembly of its runtime type.
        /// View classes therefore have to live in that assembly. Any exception, including a null
        /// param, is logged and turned into a null result.
        /// </summary>
        private Type GetWrapperByAttribute<T>(object param, string interfaceType)
        {
            try
            {
                Assembly assembly = null;

                if (param is Type type)
                {
                    assembly = type.Assembly;
                }
                else
                {
                    assembly = param.GetType().GetTypeInfo().Assembly;
                }

                // Candidates are classes that list T among their interfaces and carry a
                // ViewTypeAttribute, with inherited attributes counted.
                foreach (var candidate in assembly.DefinedTypes.Where(i =>
                    i.IsClass && i.GetInterfaces().Count(c => c == typeof(T)) == 1 &&
                    i.GetCustomAttributes(typeof(ViewTypeAttribute), true).Any()))
                {
                    if (candidate.GetCustomAttribute(typeof(ViewTypeAttribute)) is ViewTypeAttribute attr)
                    {
                        // When both values are enums they are compared by their int value, so
                        // different enum types with the same number match. For example, an
                        // attribute value of 3 matches any enum param whose value is 3.
                        if (attr.ViewType.GetType().IsEnum && param.GetType().IsEnum)
                        {
                            if ((int) attr.ViewType != (int) param)
                                continue;

                            Log($"Trying to create {interfaceType} with type: {candidate.AsType()}");
                            return candidate.AsType();
                        }

                        // Values that are not enums on both sides are compared with ==; a Type
                        // param matches the class whose attribute names that same Type.
                        if (attr.ViewType == param)
                        {
                            Log($"Trying to create {interfaceType} with type: {candidate.AsType()}");
                            return candidate.AsType();
                        }
                    }
                }

                // Both lines are logged only after no candidate matched, and then null is
                // returned.
                Log($"param is of type {param.GetType()} and is not supported by Zaldenia.Android.Base.");


                Log($"Could not find {interfaceType} with type: {param}");
            }
            catch (Exception e)
            {
                Log($"Exception occured while trying to get {interfaceType} by attribute.\n{e}");
            }

            return null;
        }

        #endregion

        #region Activity

        /// <summary>
        /// Requires CurrentActivity to be set, because the intent is built from it and started with
        /// Constants.NAVIGATION as the request code. The loader is dismissed first so it does not
        /// stay over the new screen.
        /// </summary>
        public virtual void NavigateTo<T>(Guid id)
        {
            (CurrentActivity as IBaseActivity)?.DismissLoader();

            var intent = new Intent(CurrentActivity, typeof(T));
            intent.PutExtra(Constants.NAVIGATIONGUID, id.ToString());
            // Derived applications can add extras or flags in ManipulateIntent before the activity
            // starts.
            ManipulateIntent<T>(intent);

            CurrentActivity.StartActivityForResult(intent, Constants.NAVIGATION);
        }

        protected virtual void ManipulateIntent<T>(Intent intent)
        {
        }

        #endregion
        #region Interactions

        /// <summary>
        /// Chooses by the AllowedTypes flags. Camera alone needs camera permission, Library alone
        /// needs write storage permission, and Camera plus Library (or neither flag) needs both.
        /// When a required permission check returns false, this method does nothing further.
        /// </summary>
        private void DoMediaInteraction(MediaInteractionRequestEventArgs args)
        {
            if (args.AllowedTypes.HasFlag(MediaPickType.Camera) && !args.AllowedTypes.HasFlag(MediaPickType.Library))
            {
                if (InteractionUtils.HasCameraPermission(CurrentActivity))
                {
                    InteractionUtils.Camera(CurrentActivity, args.UseFrontCamera);
                }
            }
            else if (args.AllowedTypes.HasFlag(MediaPickType.Library) && !args.AllowedTypes.HasFlag(MediaPickType.Camera))
            {
                if (InteractionUtils.HasWriteStoragePermission(CurrentActivity))
                {
                    InteractionUtils.Library(CurrentActivity, args.Title, args.MimeTypes);
                }
            }
            else
            {
                if (InteractionUtils.HasCameraPermission(CurrentActivity) && InteractionUtils.HasWriteStoragePermission(CurrentActivity))
                {
                    // With both sources allowed, an alert sheet request goes to
                    // InteractionUtils.ImagePicker with both flags, and otherwise the picker
                    // dialog is shown through CoreUtils.
                    if (args.IsAlertSheet)
                    {
                        InteractionUtils.ImagePicker(CurrentActivity, args.AllowedTypes.HasFlag(MediaPickType.Camera), args.AllowedTypes.HasFlag(MediaPickType.Library), args.Title, args.MimeTypes);
                    }
                    else
                    {
                        CoreUtils.ShowImagePickerDialog(args);
                    }
                }
            }
        }
        #endregion

        #region Dialog

        /// <summary>
        /// Get alert dialog for current activity
        /// </summary>
        /// <returns>CoreAlertDialog</returns>
        public static CoreAlertDialog GetAlert()
        {
            // The type test also serves as a null check: with no stored activity, nothing is
            // created and null is returned after logging.
            if (CurrentActivity is Activity)
            {
                var assembly = CurrentActivity.GetType().Assembly;
                // Lookup order: a DialogTypeAttribute on the current activity that names an alert
                // type, then a subclass marked Default, then any subclass, then the base dialog.
                // Every chosen type needs a constructor that takes the activity.
                var dialogTypeAttribute = CurrentActivity.GetType().GetCustomAttribute(typeof(DialogTypeAttribute));
                if (dialogTypeAttribute != null && typeof(CoreAlertDialog).IsAssignableFrom(((DialogTypeAttribute) dialogTypeAttribute).DialogType))
                {
                    return (CoreAlertDialog) Activator.CreateInstance(((DialogTypeAttribute) dialogTypeAttribute).DialogType,
                        CurrentActivity);
                }

                // The Default-marked and fallback searches look only in the assembly that defines
                // the current activity's class.
                var dialogClass = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(BaseAlertDialog)) &&
                                                                        i.CustomAttributes.Any(j =>
                                                                            j.AttributeType ==
                                                                            typeof(DefaultAttribute)));
                if (dialogClass == null)
                {
                    dialogClass = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(BaseAlertDialog)));
                    if (dialogClass == null)
                    {
                        return new CoreAlertDialog(CurrentActivity);
                    }

                    return (CoreAlertDialog) Activator.CreateInstance(dialogClass, CurrentActivity);
                }

                return (CoreAlertDialog) Activator.CreateInstance(dialogClass, CurrentActivity);
            }


            Debug.WriteLine($"[BaseApplication][GetAlert] - No alert defined");

            return null;
        }

        /// <summary>
        /// Get loader dialog for current activity
        /// </summary>
        /// <returns>CoreLoaderDialog</returns>
        public static CoreLoaderDialog GetLoader()
        {
            // Follows the same order as GetAlert: a loader type named by the activity's
            // DialogTypeAttribute, then a Default-marked CoreLoaderDialog subclass, then any
            // subclass, then CoreLoaderDialog itself. Each is built with the activity as its
            // constructor argument.
            if (CurrentActivity is Activity)
            {
                var assembly = CurrentActivity.GetType().Assembly;
                var dialogTypeAttribute = CurrentActivity.GetType().GetCustomAttribute(typeof(DialogTypeAttribute));
                if (dialogTypeAttribute != null && typeof(CoreLoaderDialog).IsAssignableFrom(((DialogTypeAttribute) dialogTypeAttribute).DialogType))
                {
                    return (CoreLoaderDialog) Activator.CreateInstance(((DialogTypeAttribute) dialogTypeAttribute).DialogType,
                        CurrentActivity);
                }

                var dialogClass = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(CoreLoaderDialog)) &&
                                                                        i.CustomAttributes.Any(j =>
                                                                            j.AttributeType ==
                                                                            typeof(DefaultAttribute)));
                if (dialogClass == null)
                {
                    dialogClass = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(CoreLoaderDialog)));
                    if (dialogClass == null)
                    {
                        return new CoreLoaderDialog(CurrentActivity);
                    }

                    return (CoreLoaderDialog) Activator.CreateInstance(dialogClass, CurrentActivity);
                }

                return (CoreLoaderDialog) Activator.CreateInstance(dialogClass, CurrentActivity);
            }


            Debug.WriteLine($"[BaseApplication][GetLoader] - No loader defined");

            return null;
        }
        #endregion

        #region App State Handling

        /// <summary>
        /// Number of activities that have reported a start but not yet a stop. Zero is read as
        /// background, so every ActivityStarted call has to be paired with an ActivityStopped call.
        /// </summary>
        private static int _stateCounter = 0;

        /// <summary>
        /// Raised with a null sender and the updated counter after every start and stop.
        /// </summary>
        public static event EventHandler<int> OnStateChanged;

        public static bool IsApplicationOnBackground()
        {
            return _stateCounter == 0;
        }

        /// <summary>
        /// For example, A starts (1), B starts (2), A stops (1, still foreground), B stops (0,
        /// background).
        /// </summary>
        public static void ActivityStarted() 
        {
            _stateCounter++;

            OnStateChanged?.Invoke(null, _stateCounter);
        }
        
        public static void ActivityStopped() 
        {
            _stateCounter--;

            OnStateChanged?.Invoke(null, _stateCounter);
        }
        #endregion
    }
}
