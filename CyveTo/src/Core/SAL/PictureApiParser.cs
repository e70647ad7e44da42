/*
 * Downloads and deletes pictures by Id through authenticated requests built on BaseApiParser.
 */
using CyveTo.Core.BL;
using CyveTo.Core.SAL.Requests;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyveTo.Core.SAL
{
	public class PictureApiParser : BaseApiParser<PictureApiParser>
	{
		public async Task<byte[]> GetPicture(Picture picture, int? width = null)
		{
			var request = new BaseRequest
			{
				Endpoint = $"picture/{picture.Id}/{width}",
				UseAuthentication = true,
				Headers = new Dictionary<string, object>
				{
					{ "Accept", "image/jpeg" }
				}
			};
			var base64 = await GetBase64(request);
			// A null response passes through as null. Otherwise the Base64 text is decoded to
			// bytes, and Convert throws FormatException on malformed input.
			return base64 == null ? null : Convert.FromBase64String(base64);
		}

		public async Task<bool> DeletePicture(Picture picture)
		{
			var request = new BaseRequest
			{
				Endpoint = $"picture/{picture.Id}/",
				UseAuthentication = true,
				Headers = new Dictionary<string, object>
				{
					{ "Accept", "application/json" }
				}
			};
			return await Delete(request);
		}
	}
}
