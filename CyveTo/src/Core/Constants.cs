/*
 * Holds compile-time settings shared across the app: service keys, the local database file name,
 * remote endpoints, storage key names, image cache lifetimes and folders, and image sizes. Being
 * const, each value is copied into every assembly that uses it, so changing one needs those
 * assemblies rebuilt.
 */
namespace CyveTo.Core
{
	public static class Constants
	{
        public const string AppCenterAndroidKey = @"YOUR_APPCENTER_ANDROID_KEY";
        public const string AppCenterKeyiOS = @"YOUR_APPCENTER_IOS_KEY";

        public const string DatabaseName = "CyveTo.db3";
        public const string ApiBaseUrl =  @"https://api.fishingapp.example/";

        public const string NewsRssFeed = @"https://www.anglersfederation.example/pages/rss.aspx?type=news";
        public const string ForgotPasswordUrl = @"https://www.fishingapp.example/wachtwoord-vergeten";
        public const string RegisterUrl = "https://www.fishingapp.example/";
        public const string TermsUrl = "https://www.fishingapp.example/disclaimer";
        public const string CarouselItemsUrl = "https://www.fishingapp.example/appconfig/TestCarouselItems.json";

        public const string CredentialsKey = "credentials";
        public const string TokenKey = "token";
        public const string EncryptionKeySuffix = "_key";

        /// <summary>
        /// Cache lifetimes per image kind, in whatever unit the reading code applies; species
        /// images keep by far the longest value of the four.
        /// </summary>
        public const int DefaultImageExpires = 10;
        public const int CaptureImageExpires = 1;
        public const int UserImageExpires = 7;
        public const int SpecieImageExpires = 1000;

        public const string SpecieImageFolder = "speciesImageCache";
        public const string CaptureImageFolder = "captureImagesCache";
        public const string UserImageFolder = "userImageCache";

        public const string ThumbnailSuffix = "_thumbnail";

        /// <summary>
        /// Capture images have two thumbnail sizes, a larger general one and a smaller one for
        /// profile use.
        /// </summary>
        public const int CaptureThumbnailSize = 480;
        public const int CaptureProfileThumbnailSize = 320;
        public const int UserThumbnailSize = 120;
        public const int UserImageSize = 480;


        public const int TranslationVersion = 175;
	}
}
