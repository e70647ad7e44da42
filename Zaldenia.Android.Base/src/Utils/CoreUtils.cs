using System.IO;
using System.Threading.Tasks;
using Android.Media;
using Zaldenia.Android.Base.Base;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.Base.Utils
{
    public static class CoreUtils
    {
        /// <summary>
        /// The picked image's bytes, with the place it was taken when the photo records one.
        /// </summary>
        public static async Task<MediaInteractionPickedEventArgs> ImagePathToMediaInteractionPickedEventArgs(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new MediaInteractionPickedEventArgs();
            }

            var bytes = await Task.Run(() => File.ReadAllBytes(path));
            var latLong = new float[2];

            return new MediaInteractionPickedEventArgs
            {
                Bytes = bytes,
                Location = new ExifInterface(path).GetLatLong(latLong) ? new Location(latLong[0], latLong[1], 0, 0, 0) : null
            };
        }

        /// <summary>
        /// Asks in the app's own dialog whether to take a photo or pick one from the library.
        /// </summary>
        public static void ShowImagePickerDialog(MediaInteractionRequestEventArgs args)
        {
            var camera = new ZaldeniaCommand(p => InteractionUtils.Camera(BaseApplication.CurrentActivity, args.UseFrontCamera)) { Text = "Camera" };
            var library = new ZaldeniaCommand(p => InteractionUtils.Library(BaseApplication.CurrentActivity, args.Title, args.MimeTypes)) { Text = "Library" };

            DialogController.RaiseDialog(args.Title, string.Empty, camera, library, new DialogCancelCommand { Text = "Cancel" });
        }
    }
}
