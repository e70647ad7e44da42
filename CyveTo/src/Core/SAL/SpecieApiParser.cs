/*
 * Species calls, both authenticated: a paged list read as JSON and a single species image fetched
 * as raw bytes.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Zaldenia.Core.Common;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using CyveTo.Core.BL;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.SAL.Responses;
using System.Collections.Generic;

namespace CyveTo.Core.SAL
{
	public class SpecieApiParser : BaseApiParser<SpecieApiParser>
	{
		public async Task<ListResponse<Specie>> Get(int page = 1, int pageSize = 30)
		{
			var request = new ListRequest
			{
				Endpoint = $"species",
				UseAuthentication = true,
				Page = page,
				PageSize = pageSize,
			};

			return await GetJson<ListResponse<Specie>>(request);
		}

		/// <summary>
		/// Requests species/{id} with an Accept header of image/jpeg and returns the body bytes, or
		/// null on any failure. The specie argument must not be null, because its Id is read before
		/// any request is made.
		/// </summary>
		public async Task<byte[]> GetImage(Specie specie)
		{
			var request = new BaseRequest
			{
				Endpoint = $"species/{specie.Id}",
				UseAuthentication = true,
				Headers = new Dictionary<string, object>
				{
					{ "Accept", "image/jpeg" }
				}
			};

			return await GetBytes(request);
		}
	}
}
