/*
 * A LinearLayout that hosts a Gms MapView filling it, forwards activity lifecycle calls to that
 * view, and exposes map settings, camera moves, markers and click events. The host constructs it
 * and calls Init from its OnCreate; Init creates the inner view's state and requests the map
 * asynchronously. When the map arrives, the ready handler stores it, registers this view as the
 * marker, info-window and map-click listener, sets IsReady and raises OnMapReady. Until then
 * GoogleMap is null, so setters do nothing and getters return false, None or null. Every event is
 * raised with a null sender.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using Android.Widget;
using Zaldenia.Android.GoogleMaps.Utils;
using System;
using static Android.Gms.Maps.GoogleMap;

namespace Zaldenia.Android.GoogleMaps.Views
{
    public class MapView : LinearLayout, IOnMarkerClickListener, IOnInfoWindowClickListener, IOnMapClickListener
    {
        #region Declarations
        /// <summary>
        /// Null until the ready callback delivers a map, and it stays null if that callback
        /// delivers null.
        /// </summary>
        public GoogleMap GoogleMap;
        /// <summary>
        /// Key for the inner view's nested bundle inside the host's saved state; Init reads it and
        /// OnSaveInstanceState writes it.
        /// </summary>
        private const string MapViewBundleKey = "MapViewBundleKey";
        private global::Android.Gms.Maps.MapView _mapView;
        private GoogleMapsReadyCallback _googleMapsReadyCallback;

        /// <summary>
        /// Becomes true only after the listeners are registered, and no shown code sets it back to
        /// false.
        /// </summary>
        public bool IsReady;

        /// <summary>
        /// The value Zoom returns when there is no map; the Zoom setter and ZoomCamera store it,
        /// and storing it does not move the camera.
        /// </summary>
        private float _zoom;
        #endregion

        #region Overrides of LinearLayout
        public MapView(Context context) : base(context)
        {
            Initialize(context);
        }

        public MapView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public MapView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// Every constructor calls this; it only creates and adds the inner view, which makes no
        /// map request until Init runs.
        /// </summary>
        private void Initialize(Context context)
        {
            _mapView = new global::Android.Gms.Maps.MapView(context) { LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent) };
            AddView(_mapView);
        }
        #endregion

        void GoogleMapsReadyCallback_OnGoogleMapReady(object sender, EventArgs e)
        {
            // Unsubscribes first, so the handler runs at most once per callback object.
            _googleMapsReadyCallback.OnGoogleMapReady -= GoogleMapsReadyCallback_OnGoogleMapReady;

            GoogleMap = _googleMapsReadyCallback.Map;

            // A null map returns before IsReady is set or OnMapReady is raised, so the view never
            // reports ready.
            if (GoogleMap == null)
                return;

            GoogleMap.SetOnMarkerClickListener(this);
            GoogleMap.SetOnInfoWindowClickListener(this);
            GoogleMap.SetOnMapClickListener(this);

            IsReady = true;

            // Raised last, so OnMapReady handlers already see GoogleMap, the listeners and IsReady
            // in place.
            OnMapReady(null, new MapReadyEventArgs());
        }

        public enum GoogleMapType
        {
            None,
            Hybrid,
            Normal,
            Terrain,
            Satellite
        }

        /// <summary>
        /// Translates between the platform's int map-type constants and GoogleMapType. With no map,
        /// or an int it does not recognise, the getter returns None and the setter does nothing.
        /// </summary>
        public GoogleMapType MapType
        {
            get
            {
                if (GoogleMap != null && _mapView != null)
                {
                    switch (GoogleMap.MapType)
                    {
                        case global::Android.Gms.Maps.GoogleMap.MapTypeNone:
                            return GoogleMapType.None;
                        case global::Android.Gms.Maps.GoogleMap.MapTypeHybrid:
                            return GoogleMapType.Hybrid;
                        case global::Android.Gms.Maps.GoogleMap.MapTypeNormal:
                            return GoogleMapType.Normal;
                        case global::Android.Gms.Maps.GoogleMap.MapTypeTerrain:
                            return GoogleMapType.Terrain;
                        case global::Android.Gms.Maps.GoogleMap.MapTypeSatellite:
                            return GoogleMapType.Satellite;
                        default:
                            break;
                    }
                }
                return GoogleMapType.None;
            }
            set
            {
                if (GoogleMap != null && _mapView != null)
                {
                    switch (value)
                    {
                        case GoogleMapType.None:
                            GoogleMap.MapType = global::Android.Gms.Maps.GoogleMap.MapTypeNone;
                            break;
                        case GoogleMapType.Hybrid:
                            GoogleMap.MapType = global::Android.Gms.Maps.GoogleMap.MapTypeHybrid;
                            break;
                        case GoogleMapType.Normal:
                            GoogleMap.MapType = global::Android.Gms.Maps.GoogleMap.MapTypeNormal;
                            break;
                        case GoogleMapType.Terrain:
                            GoogleMap.MapType = global::Android.Gms.Maps.GoogleMap.MapTypeTerrain;
                            break;
                        case GoogleMapType.Satellite:
                            GoogleMap.MapType = global::Android.Gms.Maps.GoogleMap.MapTypeSatellite;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Like CompassEnabled and MyLocationButtonEnabled, this reads false and ignores writes
        /// until the map exists.
        /// </summary>
        public bool MapToolbarEnabled
        {
            get
            {
                return GoogleMap != null && _mapView != null && GoogleMap.UiSettings.MapToolbarEnabled;
            }
            set
            {
                if (GoogleMap != null && _mapView != null)
                {
                    GoogleMap.UiSettings.MapToolbarEnabled = value;
                }
            }
        }

        public bool MyLocationEnabled
        {
            get
            {
                return GoogleMap != null && _mapView != null && GoogleMap.MyLocationEnabled;
            }
            set
            {
                if (GoogleMap != null && _mapView != null)
                {
                    GoogleMap.MyLocationEnabled = value;
                    // The handler is removed before it may be re-added, so setting true twice
                    // subscribes only once, and setting false stops location reports.
                    GoogleMap.MyLocationChange -= GoogleMap_MyLocationChange;
                    if (value)
                    {
                        GoogleMap.MyLocationChange += GoogleMap_MyLocationChange;
                    }
                }
            }
        }

        /// <summary>
        /// Starting every event with an empty delegate lets the view raise it without a null check
        /// even when nothing is subscribed.
        /// </summary>
        public event EventHandler<LatLng> OnLocationChanged = delegate { };

        private LatLng _myLocation;
        /// <summary>
        /// Reports every new location fix; a fix at the position reported last is not raised
        /// again.
        /// </summary>
        private void GoogleMap_MyLocationChange(object sender, GoogleMap.MyLocationChangeEventArgs e)
        {
            var location = new LatLng(e.Location.Latitude, e.Location.Longitude);

            // _myLocation starts as null, so the first fix never matches it and is always raised.
            if (location.Equals(_myLocation))
                return;

            _myLocation = location;

            OnLocationChanged(null,_myLocation);
        }

        public bool MyLocationButtonEnabled
        {
            get
            {
                return GoogleMap != null && _mapView != null && GoogleMap.UiSettings.MyLocationButtonEnabled;
            }
            set
            {
                if (GoogleMap != null && _mapView != null)
                {
                    GoogleMap.UiSettings.MyLocationButtonEnabled = value;
                }
            }
        }

        public  bool CompassEnabled
        {
            get
            {
                return GoogleMap != null && _mapView != null && GoogleMap.UiSettings.CompassEnabled;
            }
            set
            {
                if (GoogleMap != null && _mapView != null)
                {
                    GoogleMap.UiSettings.CompassEnabled = value;
                }
            }
        }

        public LatLngBounds Bounds
        {
            get
            {
                // Null when there is no map; otherwise the corners of the currently visible
                // region.
                return GoogleMap?.Projection.VisibleRegion.LatLngBounds;
            }
        }

        public float Zoom
        {
            get
            {
                // Reads the live camera zoom when a map exists, and otherwise the last stored
                // _zoom.
                return GoogleMap?.CameraPosition.Zoom ?? _zoom;
            }
            set
            {
                _zoom = value;
            }
        }

        public event EventHandler<MarkerClickEventArgs> OnMapInfoWindowClick = delegate { };

        public event EventHandler<LatLng> OnMapLocationClick = delegate { };

        public event EventHandler<MarkerClickEventArgs> OnMapMarkerClick = delegate { };

        public event EventHandler<MapReadyEventArgs> OnMapReady = delegate {};

        public void SetStyle(int rawResourceId)
        {
            // Loads a map style from a raw resource of this view's Context; does nothing without a
            // map.
            GoogleMap?.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Context, rawResourceId));
        }

        public void SetMapPadding(int left = 0, int top = 0, int right = 0, int bottom = 0)
        {
            GoogleMap?.SetPadding(left, top, right, bottom);
        }

        public void ClearMap()
        {
            GoogleMap?.Clear();
        }

        #region Camera management
        /// <summary>
        /// Move the camera to a location
        /// </summary>
        public void MoveCamera(LatLng position, float? zoom, bool animate)
        {
            if (animate)
            {
                // A null zoom uses NewLatLng, which moves the target and keeps the current zoom; a
                // value uses NewLatLngZoom to set both.
                GoogleMap?.AnimateCamera(zoom == null ? CameraUpdateFactory.NewLatLng(position) : CameraUpdateFactory.NewLatLngZoom(position, zoom.Value));
            }
            else
            {
                GoogleMap?.MoveCamera(zoom == null ? CameraUpdateFactory.NewLatLng(position) : CameraUpdateFactory.NewLatLngZoom(position, zoom.Value));
            }
        }

        public void MoveCamera(LatLng position, bool animate)
        {
            MoveCamera(position, null, animate);
        }

        /// <summary>
        /// Zooms the camera (without animation)
        /// </summary>
        public void ZoomCamera(float zoom)
        {
            ZoomCamera(zoom, false);
        }

        /// <summary>
        /// Zooms the camera
        /// </summary>
        public void ZoomCamera(float zoom, bool animate)
        {
            if (animate)
            {
                GoogleMap?.AnimateCamera(CameraUpdateFactory.ZoomTo(zoom));
            }
            else {
                GoogleMap?.MoveCamera(CameraUpdateFactory.ZoomTo(zoom));
            }

            // Reads the value back through Zoom, so with a map it stores the camera's zoom at this
            // moment; without a map Zoom returns _zoom itself, which leaves it unchanged.
            _zoom = Zoom;
        }
        #endregion

        public bool OnMarkerClick(Marker marker)
        {
            OnMapMarkerClick(null, new MarkerClickEventArgs {Marker = marker});
            // Returning false leaves the marker's default click behaviour to the map after the
            // event is raised.
            return false;
        }

        public void OnInfoWindowClick(Marker marker)
        {
            OnMapInfoWindowClick(null, new MarkerClickEventArgs { Marker = marker });
        }



        public void OnMapClick(LatLng point)
        { OnMapLocationClick(null, point); }

        #region Android Lifecycle methods to wire up the MapView to the Activity
        /// <summary>
        /// Must be called before the other lifecycle methods, because the inner view's OnCreate has
        /// to run first. A null savedInstanceState passes null to OnCreate.
        /// </summary>
        public void Init(Bundle savedInstanceState)
        {
            _mapView.OnCreate(savedInstanceState?.GetBundle(MapViewBundleKey));

            _googleMapsReadyCallback = new GoogleMapsReadyCallback();
            _mapView?.GetMapAsync(_googleMapsReadyCallback);

            // Removing the handler before adding it keeps a single subscription on this callback
            // object.
            _googleMapsReadyCallback.OnGoogleMapReady -= GoogleMapsReadyCallback_OnGoogleMapReady;
            _googleMapsReadyCallback.OnGoogleMapReady += GoogleMapsReadyCallback_OnGoogleMapReady;
        }

        public void OnStart()
        {
            _mapView.OnStart();
        }

        public void OnResume()
        {
            _mapView.OnResume();
        }

        public void OnPause()
        {
            _mapView.OnPause();
        }

        public void OnDestroy()
        {
            _mapView?.OnDestroy();
        }

        public void OnLowMemory()
        {
            _mapView?.OnLowMemory();
        }

        /// <summary>
        /// Reuses the nested bundle if outState already has one, otherwise creates and stores it,
        /// then lets the inner view write its state there for Init to read on recreation.
        /// </summary>
        public void OnSaveInstanceState(Bundle outState)
        {
            var mapViewBundle = outState.GetBundle(MapViewBundleKey);
            if (mapViewBundle == null)
            {
                mapViewBundle = new Bundle();
                outState.PutBundle(MapViewBundleKey, mapViewBundle);
            }

            _mapView.OnSaveInstanceState(mapViewBundle);
        }
        #endregion

        public Marker AddMarker(LatLng location)
        {
            return AddMarker(location, null, null, null);
        }

        public Marker AddMarker(LatLng location, string title)
        {
            return AddMarker(location, title, null, null);
        }

        /// <summary>
        /// The title is set only when it is not empty. The camera moves only when autoZoom is true
        /// and a zoom is given, and the public overloads pass null for both, so they never move it.
        /// Returns null when there is no map.
        /// </summary>
        private Marker AddMarker(LatLng location, string title, bool? autoZoom, float? zoom)
        {
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.SetPosition(location);
            if (!string.IsNullOrEmpty(title)) markerOptions.SetTitle(title);

            if (GoogleMap != null && _mapView != null)
            {
                Marker marker = GoogleMap.AddMarker(markerOptions);
                if (autoZoom != null && autoZoom.Value)
                {
                    if (zoom != null)
                    {
                        CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(location, zoom.Value);
                        GoogleMap.MoveCamera(cameraUpdate);
                    }
                }

                return marker;
            }

            return null;
        }

        public Marker AddMarker(MarkerOptions options, bool autoZoom = false)
        {
            if (GoogleMap != null && _mapView != null)
            {
                Marker marker = GoogleMap.AddMarker(options);
                if (autoZoom)
                {
                    // Moves the camera without animation to the marker's position at the fixed
                    // zoom level 16.
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(options.Position, 16);
                    GoogleMap.MoveCamera(cameraUpdate);
                }

                return marker;
            }

            return null;
        }

        /// <summary>
        /// Carries the clicked marker for both OnMapMarkerClick and OnMapInfoWindowClick.
        /// </summary>
        public class MarkerClickEventArgs : EventArgs
        {
            public Marker Marker { get; set; }
        }

        /// <summary>
        /// Carries no data; it only signals that the map is ready.
        /// </summary>
        public class MapReadyEventArgs : EventArgs
        {
            
        }
    }
}
