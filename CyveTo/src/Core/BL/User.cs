/*
 * Describes a user profile from the API and derives display text, search matching and cached
 * avatar paths from it. FullName feeds both the list title and Matches, so people lists show and
 * filter on the same text. Both avatar paths are null unless Avatar has a non-blank Id.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Zaldenia.Core.BL.Contracts;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    public class User : ApiEntity, IListItem
    {
        public string FirstName { get; set; }
        /// <summary>
        /// Dutch name infix, shown as the middle name.
        /// </summary>
        public string Tussenvoegsel { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string FishingCardNumber { get; set; }
        public string Hometown { get; set; }
        public DateTime Birthday { get; set; }
        public ShareWith Share { get; set; }
        public Login[] Logins { get; set; }
        public bool AcceptedConditions { get; set; }
        public Settings Settings { get; set; }
        public Picture Avatar { get; set; }
        public Capture BestFishCatch { get; set; }

        /// <summary>
        /// Kept out of JSON: set on the client only, like ThumbnailLoaded.
        /// </summary>
        [JsonIgnore]
        public FriendIcon FriendIcon { get; set; }
        [JsonIgnore]
        public bool ThumbnailLoaded { get; set; }

        [JsonIgnore]
        public bool HasAvatar => !string.IsNullOrWhiteSpace(Avatar?.Id);

        /// <summary>
        /// Cached avatar files, relative to the personal folder, e.g. "userImageCache/p9_120.jpg".
        /// </summary>
        [JsonIgnore]
        public string ThumbnailPath => HasAvatar ? $"{Constants.UserImageFolder}/{Avatar.Id}_{Constants.UserThumbnailSize}.jpg" : null;
        /// <summary>
        /// Same folder and Avatar Id as ThumbnailPath, differing only in the size suffix.
        /// </summary>
        [JsonIgnore]
        public string ImagePath => HasAvatar ? $"{Constants.UserImageFolder}/{Avatar.Id}_{Constants.UserImageSize}.jpg" : null;

        /// <summary>
        /// First name, infix and last name, skipping empty parts.
        /// </summary>
        [JsonIgnore]
        public string FullName => string.Join(" ", new[] { FirstName, Tussenvoegsel, LastName }.Where(p => !string.IsNullOrWhiteSpace(p)));

        [JsonIgnore]
        public string ListDisplayTitle => FullName;
        [JsonIgnore]
        public string ListValue => Id;

        /// <summary>
        /// Case-insensitive substring search on FullName after trimming the term; a null or blank
        /// term matches every user, since IndexOf of an empty string is 0.
        /// </summary>
        public bool Matches(string term)
        {
            return FullName.IndexOf(term?.Trim() ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
