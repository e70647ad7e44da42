/*
 * Fetches the carousel items once from a JSON file whose address goes through HostSetting.Apply,
 * then serves them from memory. Any failure is reported to App Center Crashes and returns null.
 */
using CyveTo.Core.BL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CyveTo.Core.SAL
{
	public class CarouselApiParser
	{
		public static readonly CarouselApiParser Instance = new CarouselApiParser();
		List<CarouselItem> CarouselItems { get; set; }

		public async Task<List<CarouselItem>> Get()
		{
			try
			{
				// Only a non-empty list is kept as a cache hit, so a null or empty result triggers
				// a fresh download on the next call.
				if (CarouselItems != null && CarouselItems.Any())
				{
					return CarouselItems;
				}

				using (HttpClient client = new HttpClient())
				{
					var response = await client.GetAsync(HostSetting.Apply("https://www.angler-app.example/appconfig/TestCarouselItems.json"));
					if (!response.IsSuccessStatusCode)
					{
						// A failed status returns null and leaves the cache as it was.
						return null;
					}

					var content = await response.Content.ReadAsStringAsync();
					// If the content is the JSON literal null, the deserializer returns null and
					// ToList throws; the catch below then returns null.
					CarouselItems = JsonConvert.DeserializeObject<CarouselItem[]>(content).ToList();
					return CarouselItems;
				}
			}
			catch (Exception ex)
			{
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>
				{
					{ "call", "[CarouselApiParser][Get]" },
					{ "url", "https://www.angler-app.example/appconfig/TestCarouselItems.json" }
				});
				return null;
			}
		}
	}
}
