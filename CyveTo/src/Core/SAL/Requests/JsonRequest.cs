/*
 * Request whose raw body is the Json string and which asks for a JSON reply; GetBodyRaw copies
 * Json into BodyRaw on every call.
 */
using System.Collections.Generic;

namespace CyveTo.Core.SAL.Requests
{
	public class JsonRequest : BaseRequest
	{
		public string Json { get; set; }

		public override Dictionary<string, string> GetHeaders()
		{
			var headers = base.GetHeaders();
			headers.Add("Accept", "application/json");
			return headers;
		}

		public override string GetBodyRaw()
		{
			BodyRaw = Json;
			return base.GetBodyRaw();
		}
	}
}
