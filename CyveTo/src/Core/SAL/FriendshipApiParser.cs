/*
 * Reads, stores and removes friendships through the authenticated friendship endpoint. GetAll
 * repeatedly calls the paged Get until the page count derived from the server's total is reached,
 * and merges the lists.
 */
using CyveTo.Core.BL;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.SAL.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyveTo.Core.SAL
{
	public class FriendshipApiParser : BaseApiParser<FriendshipApiParser>
	{
		public async Task<List<Friendship>> GetAll()
		{
			var friendships = new List<Friendship>();
			var page = 1;

			while (true)
			{
				var response = await Get(page);
				// Page count rounds up, for example Total 65 and PageSize 30 give ceil(2.17) = 3,
				// so pages 1, 2 and 3 are fetched. With Total 0 the count is 0 and the loop stops
				// after the first page.
				var pages = Math.Ceiling(response.Total / (double)response.PageSize);

				// Each page is added before the stop check, so the last page is always included.
				friendships.AddRange(response.List);

				if (page >= pages)
				{
					break;
				}

				page++;
			}

			return friendships;
		}

		public async Task<ListResponse<Friendship>> Get(int page = 1, int pageSize = 30)
		{
			var request = new ListRequest
			{
				Endpoint = $"friendship",
				UseAuthentication = true,
				Page = page,
				PageSize = pageSize,
			};
			return await GetJson<ListResponse<Friendship>>(request);
		}

		public async Task<Friendship> Store(Friendship friendship)
		{
			var json = JsonConvert.SerializeObject(friendship);
			var request = new JsonRequest
			{
				Endpoint = $"friendship",
				UseAuthentication = true,
				Json = json
			};

			return await PostJson<Friendship>(request);
		}
		/// <summary>
		/// Removal is sent as a PUT of the whole friendship to the path holding its Id, not as a
		/// DELETE.
		/// </summary>
		public async Task<Friendship> Remove(Friendship friendship)
		{
			var json = JsonConvert.SerializeObject(friendship);
			var request = new JsonRequest
			{
				Endpoint = $"friendship/{friendship.Id}",
				UseAuthentication = true,
				Json = json
			};

			return await PutJson<Friendship>(request);
		}
	}
}
