/*
 * Sends a fishing location to the server as JSON over authenticated requests, either creating it
 * or replacing an existing one, and returns the parsed FishLocation.
 */
using CyveTo.Core.BL;
using CyveTo.Core.SAL.Requests;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace CyveTo.Core.SAL
{
	public class LocationApiParser : BaseApiParser<LocationApiParser>
	{
		/// <summary>
		/// Store creates with POST; Update replaces the location under its Id with PUT.
		/// </summary>
		public async Task<FishLocation> Store(FishLocation location)
		{
			var json = JsonConvert.SerializeObject(location);
			var request = new JsonRequest
			{
				Endpoint = $"fishlocation",
				UseAuthentication = true,
				Json = json
			};

			return await PostJson<FishLocation>(request);
		}

		public async Task<FishLocation> Update(FishLocation location)
		{
			// The whole location is serialized and its Id also forms the path, so the Id must be
			// set before Update is called.
			var json = JsonConvert.SerializeObject(location);
			var request = new JsonRequest
			{
				Endpoint = $"fishlocation/{location.Id}",
				UseAuthentication = true,
				Json = json
			};

			return await PutJson<FishLocation>(request);
		}
	}
}
