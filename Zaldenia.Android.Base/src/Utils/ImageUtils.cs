using System.IO;
using Android.Content;

namespace Zaldenia.Android.Base.Utils
{
    public static class ImageUtils
    {
        /// <summary>
        /// The file of a picked image: the picked uri, copied to a cache file when it is not a
        /// file, or the camera output when the result carries no uri.
        /// </summary>
        public static string GetImagePathFromResult(Context context, Intent data)
        {
            var uri = data?.Data;

            if (uri == null)
            {
                return InteractionUtils.CameraOutputPath;
            }

            if (uri.Scheme == null || uri.Scheme == "file")
            {
                return uri.Path;
            }

            var path = Path.Combine(Path.GetTempPath(), $"picked_{System.DateTime.Now:yyyyMMddHHmmss}.jpg");

            using (var input = context.ContentResolver.OpenInputStream(uri))
            using (var output = File.Create(path))
            {
                input.CopyTo(output);
            }

            return path;
        }
    }
}
