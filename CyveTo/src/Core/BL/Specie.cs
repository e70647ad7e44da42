using System;
using Newtonsoft.Json;
using Zaldenia.Core.BL.Contracts;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// A fish species, kept in the local cache; an entry the user typed is IsCustom and has no photo.
    /// </summary>
    public class Specie : Entity, IListItem
    {
        public string Name { get; set; }
        public WaterType FoundIn { get; set; }

        [JsonIgnore]
        public bool IsCustom { get; set; }
        [JsonIgnore]
        public bool ThumbnailLoaded { get; set; }

        [JsonIgnore]
        public string ImagePath => Id == null ? null : $"{Constants.SpecieImageFolder}/{Id}.jpg";

        [JsonIgnore]
        public string ListDisplayTitle => Name;
        [JsonIgnore]
        public string ListValue => Id;

        public bool Matches(string term)
        {
            return (Name ?? string.Empty).IndexOf(term?.Trim() ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
