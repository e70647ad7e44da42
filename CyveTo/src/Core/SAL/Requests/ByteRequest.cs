/*
 * Request that carries raw bytes, sent as Base64 text, and asks for a JSON reply.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;

namespace CyveTo.Core.SAL.Requests
{
	public class ByteRequest : BaseRequest
	{
		public byte[] Bytes { get; set; }

		public override Dictionary<string, string> GetHeaders()
		{
			var headers = base.GetHeaders();
			headers.Add("Accept", "application/json");
			return headers;
		}

		public override string GetBodyRaw()
		{
			// Recomputed on every call, overwriting any BodyRaw set earlier; null Bytes make
			// Convert throw.
			BodyRaw = Convert.ToBase64String(Bytes);
			return base.GetBodyRaw();
		}
	}
}
