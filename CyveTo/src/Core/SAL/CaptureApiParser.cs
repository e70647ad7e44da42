/*
 * Wraps the authenticated capture endpoints: listing them with filters, fetching one by id,
 * creating, updating and deleting one, and posting pictures, reactions and ratings to a capture.
 * Each method fills a request object with a path, the authentication flag and any body, then
 * passes it to a base-class helper that sends it and returns the parsed result. Every call except
 * Get and Store puts capture.Id into the path, so those calls need a capture whose Id is already
 * set.
 */
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.SAL.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyveTo.Core.SAL
{
	public class CaptureApiParser : BaseApiParser<CaptureApiParser>
	{
		/// <summary>
		/// Pages start at 1; filter options become query parameters.
		/// </summary>
		public async Task<ListResponse<Capture>> Get(FilterOptions filterOptions, int page = 1, int pageSize = 30)
		{
			// filterOptions must not be null, since ToParameters is called on it; page 2 with
			// pageSize 30 asks for the second block of 30.
			var request = new ListRequest
			{
				Endpoint = "capture",
				UseAuthentication = true,
				Page = page,
				PageSize = pageSize,
				Parameters = filterOptions.ToParameters()
			};
			return await GetJson<ListResponse<Capture>>(request);
		}

		public async Task<Capture> Get(string id)
		{
			var request = new BaseRequest { Endpoint = $"capture/{id}", UseAuthentication = true };
			return await GetJson<Capture>(request);
		}

		public async Task<Capture> Store(Capture capture)
		{
			var json = JsonConvert.SerializeObject(capture);
			var request = new JsonRequest
			{
				Endpoint = $"capture",
				UseAuthentication = true,
				Json = json
			};

			return await PostJson<Capture>(request);
		}

		public async Task<Capture> Update(Capture capture)
		{
			var json = JsonConvert.SerializeObject(capture);
			var request = new JsonRequest
			{
				Endpoint = $"capture/{capture.Id}",
				UseAuthentication = true,
				Json = json
			};

			return await PutJson<Capture>(request);
		}

		public async Task<bool> Delete(Capture capture)
		{
			// Unlike the Update path, this one ends in a slash, and the Accept header asks for a
			// JSON reply.
			var request = new BaseRequest
			{
				Endpoint = $"capture/{capture.Id}/",
				UseAuthentication = true,
				Headers = new Dictionary<string, object>
				{
					{ "Accept", "application/json" }
				}
			};
			// This binds to the inherited Delete that takes a BaseRequest, not to this method,
			// because the argument type differs.
			return await Delete(request);
		}

		/// <summary>
		/// The capture must already be stored so its Id is set, or the path ends up with an empty
		/// segment.
		/// </summary>
		public async Task<Picture> StoreImage(Capture capture, byte[] bytes)
		{
			var request = new ByteRequest
			{
				Endpoint = $"capture/{capture.Id}/pictures",
				UseAuthentication = true,
				Bytes = bytes
			};
			return await PostBytes<Picture>(request);
		}

		public async Task<Reaction> AddReaction(Capture capture, Reaction reaction)
		{
			// Only the reaction goes in the body; the capture supplies just its Id for the path.
			var json = JsonConvert.SerializeObject(reaction);
			var request = new JsonRequest
			{
				Endpoint = $"capture/{capture.Id}/reactions",
				UseAuthentication = true,
				Json = json
			};

			return await PostJson<Reaction>(request);
		}

		public async Task<Rating> AddRating(Capture capture, Rating rating)
		{
			var json = JsonConvert.SerializeObject(rating);
			var request = new JsonRequest
			{
				Endpoint = $"capture/{capture.Id}/ratings",
				UseAuthentication = true,
				Json = json
			};

			return await PostJson<Rating>(request);
		}
	}
}
