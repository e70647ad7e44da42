/*
 * Maps one RSS item for XmlSerializer and exposes it as a list entry whose title is the item title
 * and whose key is its link.
 */
using System;
using Zaldenia.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
	using System.Xml.Serialization;

	[XmlRoot(ElementName = "item")]
	public class NewsItem : IListItem
	{
		[XmlElement(ElementName = "title")]
		public string Title { get; set; }
		[XmlElement(ElementName = "link")]
		public string Link { get; set; }
		[XmlElement(ElementName = "description")]
		public string Description { get; set; }
		[XmlElement(ElementName = "pubDate")]
		public string PubDate { get; set; }
		[XmlElement(ElementName = "author")]
		public string Author { get; set; }
		[XmlElement(ElementName = "comments")]
		public string Comments { get; set; }

        /// <summary>
        /// Parses pubDate with the invariant culture and a fixed pattern: weekday name, day, month
        /// name, year, time and zone; a null or differently shaped value throws each time this is
        /// read.
        /// </summary>
        public DateTime PublishedDate => DateTime.ParseExact(PubDate, "ddd, dd MMM yyyy HH:mm:ss K", System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Formats the parsed date as day-month-year separated by dashes.
        /// </summary>
        public string DisplayPublishedDate => PublishedDate.ToString("dd-MM-yyyy");
        public string ListDisplayTitle => Title;
		public string ListValue => Link;
	}
}
