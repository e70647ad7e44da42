// Stand-in for Android.Media.ExifInterface: the photo's GPS position, read by MetadataExtractor.
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        private readonly string path;

        public ExifInterface(string path)
        {
            // Android reads the file here and throws IOException; this stub reads it only in
            // GetLatLong.
            this.path = path;
        }

        public bool GetLatLong(float[] output)
        {
            try
            {
                var location = ImageMetadataReader.ReadMetadata(path).OfType<GpsDirectory>().FirstOrDefault()?.GetGeoLocation();
                if (location == null)
                {
                    return false;
                }

                output[0] = (float)location.Latitude;
                output[1] = (float)location.Longitude;
                return true;
            }
            catch (ImageProcessingException)
            {
                return false;
            }
        }
    }
}
