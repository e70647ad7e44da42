/*
 * Holds integer ids for the app's drawables as compile-time constants, nested as Resource.Drawable
 * so code names an image by field rather than by number.
 */
namespace CyveTo.Droid
{
    /// <summary>
    /// Resource ids as Xamarin generates them from Resources/ (drawables only; nothing draws them here).
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>
            /// Values rise by one per entry, in case-insensitive alphabetical order of the names,
            /// so each id is distinct; being const, they are copied into any code that reads them,
            /// which must be rebuilt when a value changes.
            /// </summary>
            public const int avatar_placeholder = 0x7f020000;
            public const int CarouselLeft = 0x7f020001;
            public const int CarouselRight = 0x7f020002;
            public const int IconAdd = 0x7f020003;
            public const int IconArrowLeft = 0x7f020004;
            public const int IconArrowRight = 0x7f020005;
            public const int IconAvatar = 0x7f020006;
            public const int IconCheck = 0x7f020007;
            public const int IconClose = 0x7f020008;
            public const int IconCrosshair = 0x7f020009;
            public const int IconDelete = 0x7f02000a;
            public const int IconEdit = 0x7f02000b;
            public const int IconFilter = 0x7f02000c;
            public const int IconLogout = 0x7f02000d;
            public const int IconMarkerLocation = 0x7f02000e;
            public const int IconMenu = 0x7f02000f;
            public const int IconPassword = 0x7f020010;
            public const int IconPlus = 0x7f020011;
            public const int IconRemove = 0x7f020012;
            public const int IconSearch = 0x7f020013;
            public const int IconSend = 0x7f020014;
            public const int IconUncheck = 0x7f020015;
            public const int IconUser = 0x7f020016;
            public const int ImageNotAvailable = 0x7f020017;
            public const int ImagePlaceholder = 0x7f020018;
            public const int LogoAbout = 0x7f020019;
            public const int LogoLogin = 0x7f02001a;
            /// <summary>
            /// Empty, full and half star images, matching the half-star steps that
            /// Capture.DisplayRating rounds to.
            /// </summary>
            public const int RatingEmpty = 0x7f02001b;
            public const int RatingFull = 0x7f02001c;
            public const int RatingHalf = 0x7f02001d;
        }
    }
}
