// Stand-in for Android.Gms.Maps.Model (Google Play Services maps): positions, markers, camera and style values.
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = System.Math.Max(-90, System.Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj) => obj is LatLng other && other.Latitude == Latitude && other.Longitude == Longitude;

        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "lat/lng: ({0},{1})", Latitude, Longitude);
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// Android's LatLngBounds throws IllegalArgumentException when the southwest latitude lies
        /// north of the northeast one; this stub takes any pair, nulls included, without a check.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }
    }

    public sealed class VisibleRegion : Java.Lang.Object
    {
        internal VisibleRegion(LatLngBounds bounds)
        {
            LatLngBounds = bounds;
        }

        public LatLngBounds LatLngBounds { get; }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }

        public float Zoom { get; }

        public float Tilt { get; }

        public float Bearing { get; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        /// <summary>
        /// Android throws here until the maps library has been initialized; this stub builds the
        /// descriptor at any time.
        /// </summary>
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options)
        {
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Icon = options.Icon;
        }

        public string Id { get; }

        public LatLng Position { get; set; }

        public string Title { get; set; }

        public BitmapDescriptor Icon { get; }

        public bool IsInfoWindowShown { get; internal set; }

        public override string ToString() => Id;
    }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        readonly List<LatLng> points = new List<LatLng>();

        public IList<LatLng> Points => points;

        public PolylineOptions Add(LatLng point)
        {
            points.Add(point);
            return this;
        }
    }

    public sealed class MapStyleOptions : Java.Lang.Object
    {
        MapStyleOptions(int resourceId)
        {
            ResourceId = resourceId;
        }

        /// <summary>The raw resource the style JSON would come from; no file is read.</summary>
        public int ResourceId { get; }

        /// <summary>
        /// The context is ignored and no id is looked up, so a missing resource gives no error
        /// here; Android throws Resources.NotFoundException.
        /// </summary>
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId) => new MapStyleOptions(resourceId);
    }
}
