/*
 * Wraps read-only GET calls for captures, pictures, statistics and conditions. Each method builds
 * a request object and hands it to GetJson from the base parser. List calls send page and pagesize
 * as query parameters. On any failure the base returns null rather than throwing.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Zaldenia.Core.Common;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using CyveTo.Core.BL;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.SAL.Responses;

namespace CyveTo.Core.SAL
{
    public class ApiParser : BaseApiParser<ApiParser>
	{
		/// <summary>
		/// Defaults to page 0, while the other list calls here default to page 1.
		/// </summary>
		public async Task<ListResponse<Capture>> CaptureBest(int page = 0, int pageSize = 5)
		{
			var request = new ListRequest
			{
				Endpoint = $"capture/best",
				Page = page,
				PageSize = pageSize,
			};

			return await GetJson<ListResponse<Capture>>(request);
		}

		public async Task<ListResponse<Capture>> Capture(int page = 1, int pageSize = 5)
		{
			var request = new ListRequest
			{
				Endpoint = $"capture",
				Page = page,
				PageSize = pageSize,
			};

			return await GetJson<ListResponse<Capture>>(request);
		}

		public async Task<ListResponse<Picture>> CapturePictures(string fishCatchId, int page = 1, int pageSize = 5)
		{
			var request = new ListRequest
			{
				Endpoint = $"capture/{fishCatchId}/pictures",
				Page = page,
				PageSize = pageSize,
			};

			return await GetJson<ListResponse<Picture>>(request);
		}

		/// <summary>
		/// Adds a dimensions parameter such as 640x480 only when both width and height are given;
		/// with one or neither the query string stays empty.
		/// </summary>
		public async Task<Picture> Picture(string pictureId, int? width = null, int? height = null)
		{
			var request = new BaseRequest
			{
				Endpoint = $"picture/{pictureId}",
				Parameters = width != null && height != null ? new Dictionary<string, object>
				{
					{ "dimensions", $"{width}x{height}" }
				} : null
			};

			return await GetJson<Picture>(request);
		}

		/// <summary>
		/// Puts the width in the path, e.g. picture/abc/320, instead of in the query string.
		/// </summary>
		public async Task<Picture> PictureWithWidth(string pictureId, int width)
		{
			var request = new BaseRequest
			{
				Endpoint = $"picture/{pictureId}/{width}",
			};

			return await GetJson<Picture>(request);
		}

		public async Task<Statistics> Statistics()
		{
			var request = new BaseRequest
			{
				Endpoint = $"statistics",
			};

			return await GetJson<Statistics>(request);
		}

		/// <summary>
		/// The only call in this class that sets UseAuthentication, so SetHeaders adds the token
		/// header.
		/// </summary>
		public async Task<ListResponse<Condition>> ConditionAll()
		{
			var request = new BaseRequest
			{
				Endpoint = $"condition/all",
				UseAuthentication = true,
			};

			return await GetJson<ListResponse<Condition>>(request);
		}
	}
}
