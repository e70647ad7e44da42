using Newtonsoft.Json;
using Zaldenia.Core.Controllers;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// One promotion slide: an image URL and an optional link.
    /// </summary>
    public class CarouselItem
    {
        public string Image { get; set; }
        public string Link { get; set; }

        [JsonIgnore]
        public bool HasLink => !string.IsNullOrWhiteSpace(Link);

        public void OpenLink()
        {
            if (HasLink)
                InteractionController.OpenUrl(this, Link, true);
        }
    }
}
