/*
 * Android tests of the base framework, run against a host that starts activities and reports the
 * top one. Small activities and fragments are tied to empty view models by ViewType attributes, so
 * each navigation through BaseNavigationController can be checked by the type Host.Top or its
 * current fragment has. Further tests cover closing back to a view type, a screen's own alert
 * type, permission answers, and alert dialog buttons. The static constructor has to create the
 * application before any test starts a screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xunit;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using Permission = Android.Manifest.Permission;

namespace Tests.Droid
{
    /// <summary>
    /// Load finishes at once, so spawning any of these view models completes without waiting; the
    /// derived classes only give the ViewType attributes distinct types to map.
    /// </summary>
    public class StartVm : ViewModel
    {
        protected override Task Load() => Task.CompletedTask;
    }

    public class HomeVm : StartVm { }
    public class PageVm : StartVm { }
    public class DetailVm : StartVm { }

    /// <summary>
    /// Minimal activity with an empty layout; Model exposes the view model so tests can compare it
    /// with the one a navigation spawned.
    /// </summary>
    public abstract class Screen<T> : BaseActivity<T> where T : StartVm, new()
    {
        public T Model => ViewModel;
        protected override void CreateUI(Bundle savedInstanceState = null) => SetContentView(new LinearLayout(this));
        protected override void DataLoaded() { }
    }

    [ViewType(typeof(StartVm))]
    public class StartActivity : Screen<StartVm>
    {
        /// <summary>
        /// A launcher started without a navigation has no view model, so one is spawned as Root.
        /// </summary>
        protected override StartVm GetViewModel() => base.GetViewModel() ?? ViewModelFactory.Instance.Spawn<StartVm>(null, NavigationSourceType.Root);
    }

    [ViewType(typeof(DetailVm))]
    public class DetailActivity : Screen<DetailVm> { }

    public class OwnAlert : CoreAlertDialog
    {
        public OwnAlert(Android.Content.Context context) : base(context) { }
    }

    /// <summary>
    /// The attribute makes OwnAlert the alert dialog while this screen is shown; nothing sets a
    /// loader type.
    /// </summary>
    [DialogType(typeof(OwnAlert))]
    public class OwnAlertActivity : Screen<PageVm>
    {
        /// <summary>
        /// Always spawns a fresh view model, ignoring any the base class would give.
        /// </summary>
        protected override PageVm GetViewModel() => ViewModelFactory.Instance.Spawn<PageVm>(null, NavigationSourceType.Root);
    }

    /// <summary>
    /// Menu screen whose default fragment is HomeFragment; OnNavigation is empty, so navigations
    /// are seen only through CurrentFragment.
    /// </summary>
    [ViewType(typeof(HomeVm))]
    public class HomeActivity : MenuActivity<HomeVm>
    {
        protected override Type DefaultFragmentType => typeof(HomeFragment);
        public override void OnNavigation(IBaseFragment fragment, string title = "") { }
        protected override void CreateUI(Bundle savedInstanceState = null) => SetContentView(new LinearLayout(this));
        protected override void DataLoaded() { }
    }

    public abstract class Page<T> : BaseFragment<T> where T : StartVm, new()
    {
        /// <summary>
        /// Returning no view is enough: the tests check only the fragment's type and
        /// NavigationGuid.
        /// </summary>
        protected override View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        protected override void DataLoaded() { }
    }

    [ViewType(typeof(HomeVm))]
    public class HomeFragment : Page<HomeVm> { }

    [ViewType(typeof(PageVm))]
    public class PageFragment : Page<PageVm> { }

    /// <summary>
    /// BaseApplication subscribes to Core's static events, so one application serves the process.
    /// </summary>
    [Collection("Android host")]
    public class FrameworkTests
    {
        /// <summary>
        /// The null check leaves in place an application that another test class in the same
        /// collection already created.
        /// </summary>
        static FrameworkTests()
        {
            if (Host.Application == null)
            {
                Host.CreateApplication(typeof(CyveTo.Droid.Base.Application));
            }
        }

        /// <summary>
        /// Passes no parameter and returns the parameters of the navigation just made, so tests can
        /// read its ID and spawned view model.
        /// </summary>
        private static NavigationParameters Navigate<T>(NavigationSourceType sourceType) where T : ViewModel
        {
            BaseNavigationController.Instance.Navigate<T>(null, null, sourceType);
            return BaseNavigationController.Instance.LastNavigationResult.NavigationParameters;
        }

        [Fact]
        public void NavigationShowsTheActivityOrFragmentOfTheViewModel()
        {
            // Starting a launcher first gives navigation a screen to start from.
            Host.StartLauncher(typeof(StartActivity));
            Navigate<HomeVm>(NavigationSourceType.Default);
            // A Default navigation to HomeVm opens HomeActivity, which shows its default fragment.
            var home = Assert.IsType<HomeActivity>(Host.Top);
            Assert.IsType<HomeFragment>(home.CurrentFragment);

            // A View navigation to PageVm stays in the menu screen and swaps its fragment;
            // NavigationGuid ties the fragment to this navigation's ID.
            var page = Navigate<PageVm>(NavigationSourceType.View);
            Assert.Same(home, Host.Top);
            Assert.Equal(page.ID, Assert.IsType<PageFragment>(home.CurrentFragment).NavigationGuid);

            // No fragment shows DetailVm, so a View navigation inside the menu screen shows nothing.
            Navigate<DetailVm>(NavigationSourceType.View);
            Assert.Same(home, Host.Top);
            Assert.IsType<PageFragment>(home.CurrentFragment);

            // A Default navigation to DetailVm opens DetailActivity, whose view model is the one
            // the navigation spawned.
            var detail = Navigate<DetailVm>(NavigationSourceType.Default);
            Assert.Same(detail.BaseViewModel, Assert.IsType<DetailActivity>(Host.Top).Model);
        }

        [Fact]
        public void CloseToViewTypeFinishesEveryScreenAboveIt()
        {
            Host.StartLauncher(typeof(StartActivity));
            Navigate<HomeVm>(NavigationSourceType.Default);
            var home = Host.Top;
            Navigate<DetailVm>(NavigationSourceType.Default);
            var first = Host.Top;
            Navigate<DetailVm>(NavigationSourceType.Default);
            var second = Host.Top;

            // Closes back to the screen showing HomeVm, two DetailActivity screens above it.
            BaseNavigationController.Instance.GoBack<HomeVm>(null);

            Assert.Same(home, Host.Top);
            // Both detail screens are finishing while home stays, so every screen above the target
            // closes, not just the top one.
            Assert.True(first.IsFinishing && second.IsFinishing);
            Assert.False(home.IsFinishing);
        }

        [Fact]
        public void ScreenWithItsOwnAlertTypeStillGetsALoader()
        {
            // OwnAlertActivity declares only an alert type, so GetLoader must fall back to
            // CoreLoaderDialog.
            Host.StartLauncher(typeof(OwnAlertActivity));
            Assert.IsType<OwnAlert>(BaseApplication.GetAlert());
            Assert.IsType<CoreLoaderDialog>(BaseApplication.GetLoader());
        }

        /// <summary>
        /// Clears earlier grants, installs the answer function (called with an Android permission
        /// name, returning whether it is granted), and starts a launcher unless a screen is passed
        /// in. WaitAsync throws a TimeoutException if no callback comes within five seconds; the
        /// finally removes the handler so later tests see no leftover answers.
        /// </summary>
        private static async Task<PermissionType> Request(PermissionType types, Func<string, bool> answer, IBaseActivity activity = null)
        {
            Host.GrantedPermissions.Clear();
            Host.PermissionHandler = answer;
            activity ??= (IBaseActivity)Host.StartLauncher(typeof(StartActivity));
            var result = new TaskCompletionSource<PermissionType>();
            activity.RequestPermissions(new RequestPermissionEventArgs { PermissionTypes = types, Callback = result.SetResult });

            try
            {
                return await result.Task.WaitAsync(TimeSpan.FromSeconds(5));
            }
            finally
            {
                Host.PermissionHandler = null;
            }
        }

        [Fact]
        public async Task PermissionResultsMapToPermissionTypes()
        {
            // Location counts only with both fine location and network state granted.
            Assert.Equal(PermissionType.Camera, await Request(PermissionType.Camera | PermissionType.Location, p => p != Permission.AccessFineLocation));
            // With every permission granted, both requested types come back.
            Assert.Equal(PermissionType.Camera | PermissionType.Location, await Request(PermissionType.Camera | PermissionType.Location, p => true));

            // A later request of the same screen asks and answers only its own permissions.
            var screen = (IBaseActivity)Host.StartLauncher(typeof(StartActivity));
            // The same screen is reused for two requests; each result holds only the type that
            // request asked for.
            Assert.Equal(PermissionType.Camera, await Request(PermissionType.Camera, p => true, screen));
            Assert.Equal(PermissionType.Location, await Request(PermissionType.Location, p => true, screen));
        }

        /// <summary>
        /// Depth-first search of the view tree for a visible TextView with exactly this text;
        /// returns null if none matches.
        /// </summary>
        private static TextView Button(View view, string text)
        {
            return view is TextView found && found.Text == text && found.Visibility == ViewStates.Visible ? found
                : view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(i => Button(group.GetChildAt(i), text)).FirstOrDefault(v => v != null)
                : null;
        }

        [Fact]
        public void AlertButtonRunsItsCommandAndCloses()
        {
            var runs = 0;
            // Two buttons: a cancel command labelled No and a command labelled Yes that counts its
            // runs.
            var dialog = new CoreAlertDialog(Host.StartLauncher(typeof(StartActivity)));
            dialog.SetData(new DialogRequestEventArgs
            {
                Title = "Rate",
                ButtonCommands = new[] { new DialogCancelCommand { Text = "No" }, new ZaldeniaCommand(p => runs++) { Text = "Yes" } }
            });

            dialog.Show();
            // Clicking Yes runs its command once and closes the dialog.
            Button(dialog.Window.DecorView, "Yes").PerformClick();
            Assert.Equal(1, runs);
            Assert.False(dialog.IsShowing);

            // With click events off the button only closes; the custom view runs the command.
            dialog.FireClickEvents = false;
            dialog.Show();
            Button(dialog.Window.DecorView, "Yes").PerformClick();
            // The count stays at 1: with click events off the click did not run the command.
            Assert.Equal(1, runs);
            Assert.False(dialog.IsShowing);
        }
    }
}
