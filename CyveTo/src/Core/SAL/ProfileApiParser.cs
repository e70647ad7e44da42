/*
 * Profile calls, all with UseAuthentication set, so SetHeaders attaches the token header. Reads go
 * through GetJson. SetBestCapture posts JSON, Update and UpdateSettings PUT serialized JSON, and
 * UpdateAvatar posts image bytes. Each returns the server's deserialized reply, or null on any
 * failure.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Zaldenia.Core.Common;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.SAL.Responses;
using CyveTo.Core.BL;

namespace CyveTo.Core.SAL
{
	public class ProfileApiParser : BaseApiParser<ProfileApiParser>
	{
		public async Task<User> Get(string id)
		{
			var request = new BaseRequest
			{
				Endpoint = $"profile/{id}",
				UseAuthentication = true
			};

			return await GetJson<User>(request);
		}

		/// <summary>
		/// Reads profile/{id}/fishcatches with page and pagesize parameters, 32 items per page by
		/// default.
		/// </summary>
		public async Task<ListResponse<Capture>> GetCaptures(string id, int page = 1, int pageSize = 32)
		{
			var request = new ListRequest
			{
				Endpoint = $"profile/{id}/fishcatches",
				UseAuthentication = true,
				Page = page,
				PageSize = pageSize,
			};

			return await GetJson<ListResponse<Capture>>(request);
		}

		/// <summary>
		/// Sends name together with page and pagesize as URL-escaped query parameters; a null name
		/// would throw inside ValueToString, and the caught failure gives null.
		/// </summary>
		public async Task<ListResponse<User>> Search(string name, int page = 1, int pageSize = 30)
		{
			var request = new ListRequest
			{
				Endpoint = $"profile",
				UseAuthentication = true,
				Page = page,
				PageSize = pageSize,
				Parameters = new Dictionary<string, object>
				{
					{ "name", name }
				}
			};

			return await GetJson<ListResponse<User>>(request);
		}

		/// <summary>
		/// The whole capture is serialized as the JSON body and posted to the profile's
		/// bestfishcatch path.
		/// </summary>
		public async Task<Capture> SetBestCapture(string id, Capture capture)
		{
			var json = JsonConvert.SerializeObject(capture);
			var request = new JsonRequest
			{
				Endpoint = $"profile/{id}/bestfishcatch",
				UseAuthentication = true,
				Json = json,
			};

			return await PostJson<Capture>(request);
		}

		/// <summary>
		/// The path is built from user.Id, so the user must carry its Id; the whole user object
		/// becomes the body.
		/// </summary>
		public async Task<User> Update(User user)
		{
			var json = JsonConvert.SerializeObject(user);
			var request = new JsonRequest
			{
				Endpoint = $"profile/{user.Id}",
				UseAuthentication = true,
				Json = json,
			};

			return await PutJson<User>(request);
		}

		/// <summary>
		/// Only the settings object is serialized; the user is used just for its Id in the path.
		/// </summary>
		public async Task<Settings> UpdateSettings(User user, Settings settings)
		{
			var json = JsonConvert.SerializeObject(settings);
			var request = new JsonRequest
			{
				Endpoint = $"profile/{user.Id}/settings",
				UseAuthentication = true,
				Json = json,
			};

			return await PutJson<Settings>(request);
		}

		/// <summary>
		/// The bytes travel as Base64 text under an image/jpeg content type. Null bytes make
		/// Convert throw inside PostBytes, and the caught failure returns null.
		/// </summary>
		public async Task<Picture> UpdateAvatar(User user, byte[] bytes)
		{
			var request = new ByteRequest
			{
				Endpoint = $"profile/{user.Id}/avatar",
				UseAuthentication = true,
				Bytes = bytes,
			};

			return await PostBytes<Picture>(request);
		}
	}
}
