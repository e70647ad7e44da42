namespace CyveTo.Core.BL
{
    using System.Xml.Serialization;

    /// <summary>
    /// Maps the RSS root; the channel holds the news items.
    /// </summary>
    [XmlRoot(ElementName = "rss")]
    public class NewsRss
    {
        [XmlElement(ElementName = "channel")]
        public News News { get; set; }
    }
}
