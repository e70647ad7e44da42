using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// A catch (the API's "FishCatch"). CaughtSpecies and the free-text AlternateSpeciesValue are
    /// never both set.
    /// </summary>
    public class Capture : ApiEntity, IListItem
    {
        private Specie _alternateSpecie;

        public FishLocation Location { get; set; }
        public Specie CaughtSpecies { get; set; }
        public string AlternateSpeciesValue { get; set; }
        public User Owner { get; set; }
        public ShareWith Share { get; set; }
        public bool ShareLocation { get; set; }
        public DateTime Created { get; set; }
        public DateTime? CaughtOn { get; set; }
        public double Length { get; set; }
        public double Weight { get; set; }
        public double Depth { get; set; }
        public string Bait { get; set; }
        public string Notition { get; set; }
        public bool Special { get; set; }
        public Picture[] Pictures { get; set; }
        public Reaction[] Reactions { get; set; }
        /// <summary>
        /// Average score of the ratings, as the server computes it.
        /// </summary>
        public double Rating { get; set; }

        [JsonIgnore]
        public bool ThumbnailLoaded { get; set; }

        [JsonIgnore]
        public bool HasPictures => Pictures?.Any() == true;

        /// <summary>
        /// Cached photo files, relative to the personal folder: full size, feed (480) and profile
        /// grid (320).
        /// </summary>
        [JsonIgnore]
        public string ImagePath => GetPicturePath(null);
        [JsonIgnore]
        public string ThumbnailPath => GetPicturePath(Constants.CaptureThumbnailSize);
        [JsonIgnore]
        public string ThumbnailProfilePath => GetPicturePath(Constants.CaptureProfileThumbnailSize);

        /// <summary>
        /// The rating rounded to half stars, between 0 and 5.
        /// </summary>
        [JsonIgnore]
        public double DisplayRating => Math.Max(0, Math.Min(5, Math.Round(Rating * 2) / 2));

        [JsonIgnore]
        public string DisplayLocation => Location == null ? null
            : Location.FishSpotName ?? string.Format(CultureInfo.InvariantCulture, "{0:0.#####}, {1:0.#####}", Location.Latitude, Location.Longitude);

        [JsonIgnore]
        public string DisplayLength => WithUnit(Length, "Common_Length_Abbr");
        [JsonIgnore]
        public string DisplayWeight => WithUnit(Weight, "Common_Weight_Abbr");
        [JsonIgnore]
        public string DisplayDepth => WithUnit(Depth, "Common_Depth_Abbr");

        [JsonIgnore]
        public string DisplayCaughtOnHome => CaughtOn.DiffForHumans();

        /// <summary>
        /// The known species, or one custom species for the free-text name; the same instance is
        /// returned each time so section values compare equal.
        /// </summary>
        [JsonIgnore]
        public Specie SpecieHelper
        {
            get
            {
                if (CaughtSpecies != null)
                    return CaughtSpecies;
                if (string.IsNullOrWhiteSpace(AlternateSpeciesValue))
                    return null;
                if (_alternateSpecie?.Name != AlternateSpeciesValue)
                    _alternateSpecie = new Specie { Id = "AlternateSpeciesValue", Name = AlternateSpeciesValue, IsCustom = true, FoundIn = WaterType.SaltAndFresh };
                return _alternateSpecie;
            }
        }

        [JsonIgnore]
        public string ListDisplayTitle => Owner?.FullName;
        [JsonIgnore]
        public string ListValue => Id;

        private string GetPicturePath(int? size)
        {
            return HasPictures ? $"{Constants.CaptureImageFolder}/{Pictures.First().Id}{(size.HasValue ? $"_{size}" : "")}.jpg" : null;
        }

        private static string WithUnit(double value, string unitKey)
        {
            var text = value.ParseAsString();
            return text == null ? null : $"{text} {unitKey.BaseTranslate()}";
        }
    }
}
