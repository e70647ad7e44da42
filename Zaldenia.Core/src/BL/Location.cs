namespace Zaldenia.Core.BL
{
    /// <summary>
    /// A position on earth in degrees, with altitude in metres, accuracy in metres and speed in
    /// metres per second.
    /// </summary>
    public class Location
    {
        public Location(double lat, double lon, double altitude, double accuracy, double speed)
        {
            Lat = lat;
            Lon = lon;
            Altitude = altitude;
            Accuracy = accuracy;
            Speed = speed;
        }

        public double Lat { get; }
        public double Lon { get; }
        public double Altitude { get; }
        public double Accuracy { get; }
        public double Speed { get; }
    }
}
