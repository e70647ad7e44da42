// Stand-in for Android.Gms.Maps.GoogleMap (Google Play Services maps): keeps markers, camera, map type and UI flags, and calls its listeners when the device taps or drags the map.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Runtime;

namespace Android.Gms.Maps
{
    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;
        public const int MapTypeTerrain = 3;
        public const int MapTypeHybrid = 4;

        readonly List<Marker> markers = new List<Marker>();
        readonly MapView view;
        IOnMarkerClickListener markerClickListener;
        IOnInfoWindowClickListener infoWindowClickListener;
        IOnMapClickListener mapClickListener;
        IOnCameraIdleListener cameraIdleListener;
        IOnCameraMoveListener cameraMoveListener;

        internal GoogleMap(MapView view)
        {
            this.view = view;
        }

        public int MapType { get; set; } = MapTypeNormal;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 0, 0, 0);

        bool myLocationEnabled;

        /// <summary>Switched on, the layer reports the position the phone already knows as its first fix, as a phone's map does.</summary>
        public bool MyLocationEnabled
        {
            get => myLocationEnabled;
            set
            {
                myLocationEnabled = value;
                var known = Stubs.Phone.Location;
                if (value && known != null)
                {
                    Host.Post(() => ChangeMyLocation(new Location("gps") { Latitude = known.Latitude, Longitude = known.Longitude }));
                }
            }
        }

        /// <summary>The last fix the device gave, or null.</summary>
        public Location MyLocation { get; private set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public Projection Projection => new Projection(this, view);

        public MapStyleOptions MapStyle { get; private set; }

        /// <summary>Left, top, right, bottom padding in px.</summary>
        public int[] Padding { get; private set; } = new int[4];

        public IReadOnlyList<Marker> Markers => markers;

        public event EventHandler<MyLocationChangeEventArgs> MyLocationChange;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker("m" + markers.Count, options);
            markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            markers.Clear();
        }

        /// <summary>Moves at once; the move and idle listeners hear of it from the UI thread, as on a phone.</summary>
        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Apply(CameraPosition);
            Host.Post(() =>
            {
                cameraMoveListener?.OnCameraMove();
                cameraIdleListener?.OnCameraIdle();
            });
        }

        /// <summary>The camera reaches its end position after the move listener ran, then the idle listener runs.</summary>
        public void AnimateCamera(CameraUpdate update)
        {
            Host.Post(() =>
            {
                cameraMoveListener?.OnCameraMove();
                CameraPosition = update.Apply(CameraPosition);
                cameraIdleListener?.OnCameraIdle();
            });
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = new[] { left, top, right, bottom };
        }

        public bool SetMapStyle(MapStyleOptions style)
        {
            MapStyle = style;
            return true;
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener)
        {
            markerClickListener = listener;
        }

        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener)
        {
            infoWindowClickListener = listener;
        }

        public void SetOnMapClickListener(IOnMapClickListener listener)
        {
            mapClickListener = listener;
        }

        public void SetOnCameraIdleListener(IOnCameraIdleListener listener)
        {
            cameraIdleListener = listener;
        }

        public void SetOnCameraMoveListener(IOnCameraMoveListener listener)
        {
            cameraMoveListener = listener;
        }

        #region Device input

        /// <summary>
        /// A tap on the map at a position. A marker drawn there gets the tap: the marker listener runs and, unless it
        /// returns true, the marker's info window opens and the camera centres on it. Elsewhere the open info window
        /// closes and the map click listener runs.
        /// </summary>
        public void PerformClick(LatLng point)
        {
            var marker = MarkerAt(point);
            foreach (var m in markers)
            {
                m.IsInfoWindowShown = false;
            }
            if (marker == null)
            {
                mapClickListener?.OnMapClick(point);
                return;
            }
            if (markerClickListener?.OnMarkerClick(marker) == true)
            {
                return;
            }
            marker.IsInfoWindowShown = marker.Title != null;
            AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));
        }

        /// <summary>A drag of the map that leaves the camera on a new target: move listener, then idle listener.</summary>
        public void DragTo(LatLng target)
        {
            cameraMoveListener?.OnCameraMove();
            CameraPosition = new CameraPosition(target, CameraPosition.Zoom, CameraPosition.Tilt, CameraPosition.Bearing);
            cameraIdleListener?.OnCameraIdle();
        }

        /// <summary>A new position fix of the phone; raises MyLocationChange when the my-location layer is on.</summary>
        public void ChangeMyLocation(Location location)
        {
            MyLocation = location;
            if (MyLocationEnabled)
            {
                MyLocationChange?.Invoke(this, new MyLocationChangeEventArgs(location));
            }
        }

        /// <summary>The marker whose default pin (about 24 by 40 dp, standing on its position) covers the point.</summary>
        Marker MarkerAt(LatLng point)
        {
            var tap = Projection.ToWorld(point, CameraPosition.Zoom);
            return markers.LastOrDefault(m =>
            {
                var pin = Projection.ToWorld(m.Position, CameraPosition.Zoom);
                var dx = tap.X - pin.X;
                var dy = tap.Y - pin.Y;
                return Math.Abs(dx) <= 12 && dy >= -40 && dy <= 0;
            });
        }

        #endregion

        public interface IOnMarkerClickListener
        {
            bool OnMarkerClick(Marker marker);
        }

        public interface IOnInfoWindowClickListener
        {
            void OnInfoWindowClick(Marker marker);
        }

        public interface IOnMapClickListener
        {
            void OnMapClick(LatLng point);
        }

        public interface IOnCameraIdleListener
        {
            void OnCameraIdle();
        }

        public interface IOnCameraMoveListener
        {
            void OnCameraMove();
        }

        public class MyLocationChangeEventArgs : EventArgs
        {
            public MyLocationChangeEventArgs(Location location)
            {
                Location = location;
            }

            public Location Location { get; }
        }
    }

    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings()
        {
        }

        public bool MyLocationButtonEnabled { get; set; } = true;

        public bool CompassEnabled { get; set; } = true;

        public bool MapToolbarEnabled { get; set; } = true;
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        readonly Func<CameraPosition, CameraPosition> apply;

        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply)
        {
            this.apply = apply;
        }

        internal CameraPosition Apply(CameraPosition position) => apply(position);
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLng(LatLng latLng) =>
            new CameraUpdate(p => new CameraPosition(latLng, p.Zoom, p.Tilt, p.Bearing));

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) =>
            new CameraUpdate(p => new CameraPosition(latLng, Clamp(zoom), p.Tilt, p.Bearing));

        public static CameraUpdate ZoomTo(float zoom) =>
            new CameraUpdate(p => new CameraPosition(p.Target, Clamp(zoom), p.Tilt, p.Bearing));

        static float Clamp(float zoom) => Math.Max(2, Math.Min(21, zoom));
    }

    /// <summary>Web Mercator in dp at the camera's zoom (256 dp for the world at zoom 0).</summary>
    public sealed class Projection : Java.Lang.Object
    {
        readonly GoogleMap map;
        readonly MapView view;

        internal Projection(GoogleMap map, MapView view)
        {
            this.map = map;
            this.view = view;
        }

        /// <summary>The region the map view's laid-out size shows around the camera target.</summary>
        public VisibleRegion VisibleRegion
        {
            get
            {
                var camera = map.CameraPosition;
                var center = ToWorld(camera.Target, camera.Zoom);
                var density = view.Context?.Resources?.DisplayMetrics?.Density ?? 1;
                var halfWidth = view.Width / density / 2;
                var halfHeight = view.Height / density / 2;
                return new VisibleRegion(new LatLngBounds(
                    FromWorld(center.X - halfWidth, center.Y + halfHeight, camera.Zoom),
                    FromWorld(center.X + halfWidth, center.Y - halfHeight, camera.Zoom)));
            }
        }

        internal static (double X, double Y) ToWorld(LatLng point, float zoom)
        {
            var size = 256 * Math.Pow(2, zoom);
            var sin = Math.Sin(point.Latitude * Math.PI / 180);
            return ((point.Longitude + 180) / 360 * size, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * size);
        }

        static LatLng FromWorld(double x, double y, float zoom)
        {
            var size = 256 * Math.Pow(2, zoom);
            var latitude = 90 - 360 * Math.Atan(Math.Exp((y / size - 0.5) * 2 * Math.PI)) / Math.PI;
            return new LatLng(latitude, x / size * 360 - 180);
        }
    }
}
