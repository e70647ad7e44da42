// Stand-in for Android.Gms.Maps.MapView (Google Play Services maps): a view whose map is handed out from the UI thread.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Android.Gms.Maps
{
    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context)
        {
        }

        /// <summary>The map, made by OnCreate; null before.</summary>
        public GoogleMap Map { get; private set; }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Host.Post(() => callback.OnMapReady(Map ?? (Map = new GoogleMap(this))));
        }

        public void OnCreate(Bundle savedInstanceState)
        {
            Map = Map ?? new GoogleMap(this);
        }

        public void OnStart()
        {
        }

        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public void OnDestroy()
        {
        }

        public void OnLowMemory()
        {
        }

        public void OnSaveInstanceState(Bundle outState)
        {
        }
    }
}
