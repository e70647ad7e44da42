/*
 * Three screens. LocationActivity lets the user pick a spot by panning a map under a fixed centre
 * crosshair: for new items a camera move clears ViewModel.Location, and camera idle writes the
 * centre back. A switch toggles location sharing, and a bottom button runs the pick command. The
 * map stays transparent over a spinner until its camera is positioned, which depends on location
 * permission and on whether the item is new. LocationDetailActivity shows one marker at a stored
 * location once both the map and the data are ready, and SpecieActivity takes all its behaviour
 * from SpecieListActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Gms.Maps;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Gms.Maps.Model;
using Android.Views;

using Xamarin.Essentials;

using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Animation.Views;
using Zaldenia.Android.Base.Helpers;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.GoogleMaps.Maps;
using Zaldenia.Android.GoogleMaps.Overlays;
using Zaldenia.Android.GoogleMaps.Views;
using MapView = Zaldenia.Android.GoogleMaps.Views.MapView;
using Zaldenia.Android.UI;
using ViewBuilder = Zaldenia.Android.UI.ViewBuilder;

using Zaldenia.Core.Attributes;

using CyveTo.Core.Models;
using CyveTo.Core.ViewModels.Captures;
using CyveTo.Droid.Base;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.Screens.Captures
{
	[Activity (Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
	[ViewType (typeof (LocationViewModel))]
	public class LocationActivity : AppActivity<LocationViewModel>, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnCameraMoveListener
	{
		private RelativeLayout _view;
		private MapView _map;
		private TextView _share;
		private SwitchCompat _switch;
		private AppButton _pick;

		/// <summary>
		/// Set once a permission change arrives; from then on OnMapReady positions the map whatever
		/// the outcome, instead of waiting again.
		/// </summary>
		private bool _attempted;

		protected override void CreateUI (Bundle savedInstanceState = null)
		{
			base.CreateUI (savedInstanceState);

			_view = ViewBuilder.CreateView<RelativeLayout> (this, ViewBuilder.Match, ViewBuilder.Match);
			_view.SetBackgroundColor (Colors.Blue5);

			var layout = ViewBuilder.CreateView<LinearLayout> (this, ViewBuilder.Match, ViewBuilder.Match);
			layout.Orientation = Orientation.Vertical;

			// Zero height plus weight 1 lets the map area fill everything above the 50dp bar.
			var mapLayout = ViewBuilder.CreateView<RelativeLayout> (this, ViewBuilder.Match, 0);

			var progress = ViewBuilder.CreateView<CircleProgressView> (this, 30.DpToPx (), 30.DpToPx ());
			progress.SetThickness (2);
			progress.SetColor (Colors.Blue);
			mapLayout.AddView (progress);
			progress.CenterInParent ();

			_map = ViewBuilder.CreateView<MapView> (this, ViewBuilder.Match, ViewBuilder.Match);
			// Kept transparent so the camera's starting view is never shown; the spinner behind it
			// shows until the alpha animates to 1.
			_map.Alpha = 0;
			mapLayout.AddView (_map);

			// The crosshair stays centred while the map pans beneath it, so the camera target read
			// in OnCameraIdle is the point under the crosshair.
			var pin = ViewBuilder.CreateView<ImageView> (this, 24.DpToPx (), 24.DpToPx ());
			pin.SetImageDrawable (Drawables.IconCrosshair);
			pin.SetColorFilter (Colors.Blue);
			mapLayout.AddView (pin);
			pin.CenterInParent ();

			var shield = ViewBuilder.CreateView<LinearLayout> (this, ViewBuilder.Match, 50.DpToPx ());
			shield.SetBackgroundColor (Color.White);
			shield.SetGravity (GravityFlags.CenterVertical);
			shield.Orientation = Orientation.Horizontal;
			shield.SetPadding (16.DpToPx (), 0);

			// Zero width plus weight 1 gives the label all the bar width left of the switch.
			_share = ViewBuilder.CreateView<TextView> (this, 0, ViewBuilder.Wrap);
			_share.SetSize (18);
			_share.SetFont (Fonts.Medium);
			_share.SetTextColor (Colors.Blue);

			_switch = ViewBuilder.CreateView<SwitchCompat> (this, ViewBuilder.Wrap, ViewBuilder.Wrap);
			_switch.SetColors (new int[] { Color.ParseColor ("#D8D8D8D8"), Colors.Green, Colors.Blue10 },
				new int[] { Colors.Blue10, Colors.Blue10, Colors.Blue10 });

			shield.AddView (_share);
			_share.SetWeight (1);
			shield.AddView (_switch);

			layout.AddView (mapLayout);
			mapLayout.SetWeight (1);
			layout.AddView (shield);

			_view.AddView (layout);

			_map.Init (savedInstanceState);
			// Removing before adding keeps a single subscription if this runs again.
			_map.OnMapReady -= OnMapReady;
			_map.OnMapReady += OnMapReady;

			// Sits in the outer RelativeLayout, floating over the map 70dp above the bottom with
			// 40dp side margins.
			_pick = ViewBuilder.CreateView<AppButton> (this, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Location);
			_pick.SetMargins (40.DpToPx (), 0, 40.DpToPx (), 70.DpToPx ());
			_view.AddView (_pick);
			_pick.AlignToParent (Zaldenia.Android.UI.ViewProperties.XAlign.Center,
				Zaldenia.Android.UI.ViewProperties.YAlign.Bottom);

			View.AddView (_view);
		}

		/// <summary>
		/// Binds the share switch and the pick button and follows the picked location.
		/// </summary>
		protected override void DataLoaded ()
		{
			base.DataLoaded ();

			_share.Text = ViewModel.T_ShareLocation;
			// Set before the handler is attached, so the initial value does not run the toggle
			// command.
			_switch.Checked = ViewModel.ShareLocation;
			_switch.CheckedChange -= OnCheckedChange;
			_switch.CheckedChange += OnCheckedChange;
			_pick.SetCommand (ViewModel.C_PickLocation);

			ViewModel.PropertyChanged -= OnPropertyChanged;
			ViewModel.PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// Re-runs the map setup once the user answers the permission prompt, with _attempted now
		/// set.
		/// </summary>
		private void OnPermissionChanged (object sender, Zaldenia.Android.Base.Permissions.PermissionManager.PermissionArgs e)
		{
			_attempted = true;

			OnMapReady (sender, new MapView.MapReadyEventArgs ());
		}

		private void OnCheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// The switch's new state is not passed on; the command works from the view model
			// alone.
			ViewModel.C_ToggleShareLocation?.Execute ();
		}

		private void OnPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName) {
			case nameof (ViewModel.Location):
				// Every change of Location, including the null set in OnCameraMove, leads to a
				// CanExecute query on the pick command.
				ViewModel.C_PickLocation?.CanExecute ();
				break;
			default:
				break;
			}
		}

		private void OnMapReady (object sender, MapView.MapReadyEventArgs e)
		{
			// Set on every call, including the re-run after a permission change.
			_map.GoogleMap.SetOnCameraIdleListener (this);
			_map.GoogleMap.SetOnCameraMoveListener (this);

			// Both fine and coarse location must be granted.
			bool hasPermission = PermissionManager.CheckPermission (Android.Manifest.Permission.AccessFineLocation) == Zaldenia.Android.Base.Permissions.PermissionManager.PermissionStatus.Granted
				&& PermissionManager.CheckPermission (Android.Manifest.Permission.AccessCoarseLocation) == Zaldenia.Android.Base.Permissions.PermissionManager.PermissionStatus.Granted;
			// First pass without permission: wait for the permission event and return, leaving the
			// map hidden and OnLocationChanged unsubscribed.
			if (!_attempted && !hasPermission) {
				PermissionManager.OnPermissionChanged -= OnPermissionChanged;
				PermissionManager.OnPermissionChanged += OnPermissionChanged;
				return;
			}

			if (hasPermission) {
				// A location mode of 0 means location is off; 0 is also the default when the
				// setting cannot be read.
				bool locationEnabled = Android.Provider.Settings.Secure.GetInt (ContentResolver, Android.Provider.Settings.Secure.LocationMode, 0) != 0;

				_map.MyLocationEnabled = locationEnabled;
				_map.MyLocationButtonEnabled = false;
				_map.MapType = MapView.GoogleMapType.Normal;
				// Existing item: centre on its stored location at zoom 16. A new item with
				// location on stays hidden until the first fix reaches OnLocationChanged.
				if (!ViewModel.CurrentItem.IsCreate) {
					_map.MoveCamera (ViewModel.Location.ToLatLng (), 16.0f);
					_map.Animate ().Alpha (1).SetDuration (200).Start ();
				}

				// With location off no fix will arrive, so a new catch shows the fixed fallback view
				// at zoom 7 to avoid leaving the map hidden.
				if (!locationEnabled && ViewModel.CurrentItem.IsCreate) {
					_map.MoveCamera (new LatLng (52.100819, 5.6461), 7.0f);
					_map.Animate ().Alpha (1).SetDuration (200).Start ();
				}
			} else if (!ViewModel.CurrentItem.IsCreate) {
				_map.MoveCamera (ViewModel.Location.ToLatLng (), 16.0f);
				_map.Animate ().Alpha (1).SetDuration (200).Start ();
			} else {
				_map.MoveCamera (new LatLng (52.100819, 5.6461), 7.0f);
				_map.Animate ().Alpha (1).SetDuration (200).Start ();
			}

			_map.OnLocationChanged -= OnLocationChanged;
			_map.OnLocationChanged += OnLocationChanged;
		}

		private void OnLocationChanged (object sender, LatLng e)
		{
			// Only new items follow the device's position.
			if (!ViewModel.CurrentItem.IsCreate) {
				return;
			}

			// Only the first fix moves the camera and reveals the map; later fixes just update
			// UserLocation, so they don't pull the map away from where the user panned.
			if (ViewModel.UserLocation == null) {
				_map.MoveCamera (e, 16.0f);
				_map.Animate ().Alpha (1).SetDuration (200).Start ();
			}

			ViewModel.UserLocation = e.ToLocation ();
		}

		public void OnCameraIdle ()
		{
			// For example, after the user drags and releases, the target under the crosshair
			// becomes the new Location.
			var cameraPosition = _map.GoogleMap.CameraPosition;

			ViewModel.Location = cameraPosition.Target.ToLocation ();
		}

		public void OnCameraMove ()
		{
			// Existing items keep their Location while the camera moves; new ones clear it until
			// the camera settles.
			if (!ViewModel.CurrentItem.IsCreate) {
				return;
			}

			ViewModel.Location = null;
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			// The MapView is told about each lifecycle step; the null check covers calls before
			// CreateUI has made the map.
			_map?.OnResume ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();

			_map?.OnPause ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			_map?.OnDestroy ();
		}

		public override void OnLowMemory ()
		{
			base.OnLowMemory ();

			_map?.OnLowMemory ();
		}
	}

	[Activity (Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
	[ViewType (typeof (LocationDetailViewModel))]
	public class LocationDetailActivity : AppActivity<LocationDetailViewModel>
	{
		private MapView _map;

		/// <summary>
		/// Ensures the marker and camera are set up only once.
		/// </summary>
		private bool _locationSet = false;

		protected override void CreateUI (Bundle savedInstanceState = null)
		{
			base.CreateUI (savedInstanceState);

			_map = ViewBuilder.CreateView<MapView> (this, ViewBuilder.Match, ViewBuilder.Match);
			_map.Alpha = 0;
			_map.Init (savedInstanceState);
			_map.OnMapReady -= OnMapReady;
			_map.OnMapReady += OnMapReady;
			View.AddView (_map);
		}

		private void OnMapReady (object sender, MapView.MapReadyEventArgs e)
		{
			_map.MapType = MapView.GoogleMapType.Normal;

			// Both this and DataLoaded call SetLocation because either may happen first; whichever
			// comes second passes the guard.
			SetLocation ();
		}

		protected override void DataLoaded ()
		{
			base.DataLoaded ();

			SetLocation ();
		}

		private void SetLocation ()
		{
			// Example: the map becomes ready while Location is still null, so this returns;
			// DataLoaded later finds both ready and places the marker.
			if (_locationSet || !_map.IsReady || ViewModel.Location == null) {
				return;
			}

			_locationSet = true;

			var position = ViewModel.Location.ToLatLng ();

			MarkerOptions markerOptions = new MarkerOptions ();
			markerOptions.SetPosition (position);
			// The marker icon is drawn from a drawable at 30dp.
			markerOptions.SetIcon (BitmapDescriptorFactory.FromBitmap (Resources.CreateBitmap (Resource.Drawable.IconMarkerLocation, 30.DpToPx ())));

			// Clears anything already on the map so only this marker remains.
			_map?.ClearMap ();
			_map.AddMarker (markerOptions, false);

			_map.MoveCamera (position, 16.0f);

			_map.Animate ().Alpha (1).SetDuration (200).Start ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			// Forwards lifecycle steps to the MapView, skipped while it has not been created.
			_map?.OnResume ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();

			_map?.OnPause ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			_map?.OnDestroy ();
		}

		public override void OnLowMemory ()
		{
			base.OnLowMemory ();

			_map?.OnLowMemory ();
		}
	}

	/// <summary>
	/// Declares nothing of its own; the ViewType attribute names the view model it is paired with.
	/// </summary>
	[Activity (Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
	[ViewType (typeof (SelectSpecieViewModel))]
	public class SpecieActivity : SpecieListActivity<SelectSpecieViewModel>
	{
	}
}
