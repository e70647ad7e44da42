// Stand-in for Android.Locations.Location (Mono.Android): a position fix.
namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        /// <summary>
        /// Unlike Android's, this Provider has no setter.
        /// </summary>
        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
