/*
 * Maps an RSS channel element, with its title, link and every item element, for XmlSerializer.
 */
namespace CyveTo.Core.BL
{
	using System.Collections.Generic;
	using System.Xml.Serialization;

	[XmlRoot(ElementName = "channel")]
	public class News
	{

		[XmlElement(ElementName = "title")]
		public string Title { get; set; }
		[XmlElement(ElementName = "link")]
		public string Link { get; set; }
        [XmlElement(ElementName = "item")]
        public List<NewsItem> NewsItems { get; set; }
	}
}
