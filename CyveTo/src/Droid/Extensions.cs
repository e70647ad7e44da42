/*
 * Extension helpers that resolve file names under the personal folder, convert between Location
 * and the Google Maps LatLng, and load square scaled bitmaps.
 */
using System;
using System.IO;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Zaldenia.Core.BL;

namespace CyveTo.Droid
{
    public static class Extensions
    {
        public static string ToFullPath(this string s)
        {
            // A null name stays null instead of reaching Path.Combine.
            return s == null ? null : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), s);
        }

        public static LatLng ToLatLng(this Location location)
        {
            return new LatLng(location.Lat, location.Lon);
        }

        public static Location ToLocation(this LatLng latlng)
        {
            // LatLng holds only latitude and longitude, so the remaining three constructor
            // arguments are zero.
            return new Location(latlng.Latitude, latlng.Longitude, 0, 0, 0);
        }

        public static Bitmap CreateBitmap(this Resources res, int id, int size)
        {
            var image = BitmapFactory.DecodeResource(res, id);

            // Size is used for both width and height, so a non-square image is stretched.
            return Bitmap.CreateScaledBitmap(image, size, size, false);
        }
    }
}
