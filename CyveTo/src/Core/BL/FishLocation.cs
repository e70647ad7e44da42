/*
 * Converts between a Zaldenia location and the API's capture location, carrying latitude,
 * longitude and the share flag; Copy gives a separate duplicate to edit.
 */
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// Where a capture was made; the server fills in the spot name.
    /// </summary>
    public class FishLocation : ApiEntity
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool Share { get; set; }
        public string FishSpotName { get; set; }

        public FishLocation()
        {
        }

        public FishLocation(Zaldenia.Core.BL.Location location, bool share)
        {
            Latitude = location.Lat;
            Longitude = location.Lon;
            Share = share;
        }

        public Zaldenia.Core.BL.Location ToLocation()
        {
            // Only latitude and longitude carry over; the other three arguments are passed as
            // zero.
            return new Zaldenia.Core.BL.Location(Latitude, Longitude, 0, 0, 0);
        }

        public FishLocation Copy()
        {
            // A shallow copy; the members declared here are doubles, a bool and a string, so
            // changing them on the copy leaves the original as it was.
            return (FishLocation)MemberwiseClone();
        }
    }
}
