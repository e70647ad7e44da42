// Stand-in for the news RSS feed and the carousel file host with its images.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class FeedEndpoints
    {
        public static void Map(WebApplication app, Db db)
        {
            // RSS 2.0; pubDate in RFC 822 form with a numeric offset, which the app parses exactly.
            app.MapGet("pages/rss.aspx", (string type) =>
            {
                if (type != "news")
                    return Results.NotFound();
                var channel = new XElement("channel", new XElement("title", db.News.Title), new XElement("link", db.News.Link),
                    db.News.Items.OrderByDescending(i => i.PubDate).Select(i => new XElement("item",
                        new XElement("title", i.Title),
                        new XElement("link", i.Link),
                        new XElement("description", i.Description),
                        new XElement("pubDate", i.PubDate.ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0000"))));
                var rss = new XDocument(new XElement("rss", new XAttribute("version", "2.0"), channel));
                return Results.Text(rss.Declaration + rss.ToString(), "application/rss+xml");
            });

            // Each item's image is served below, under this server's own address.
            app.MapGet("appconfig/TestCarouselItems.json", (HttpContext ctx) =>
                Results.Ok(db.Carousel.Select(i => new { Image = $"{Program.BaseUrl(ctx)}/appconfig/images/{i.Image}.jpg", i.Link })));

            app.MapGet("appconfig/images/{name}.jpg", (string name) =>
            {
                var bytes = db.ImageBytes(name);
                return bytes == null ? Results.NotFound() : Results.Bytes(bytes, "image/jpeg");
            });
        }
    }
}
