/*
 * Synchronously reads the news RSS feed from an address passed through HostSetting.Apply. It
 * deserializes the feed into NewsRss and returns its items, or null on any error or missing level.
 */
using CyveTo.Core.BL;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CyveTo.Core.SAL
{
	public class NewsApiParser
	{
		public static readonly NewsApiParser Instance = new NewsApiParser();

		public List<NewsItem> GetNews()
		{
			try
			{
				using var reader = new System.Xml.XmlTextReader(HostSetting.Apply("https://www.angling-federation.example/pages/rss.aspx?type=news"));
				// A null resolver stops the reader from fetching external entities or DTDs named
				// in the feed.
				reader.XmlResolver = null;
				var serializer = new XmlSerializer(typeof(NewsRss));
				var news = (NewsRss)serializer.Deserialize(reader);

				return news?.News?.NewsItems;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
