/*
 * Request that authenticates with a Basic header built from Username and Password. The pair is
 * encoded as ISO-8859-1 bytes, then as Base64. UseAuthentication is also set.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using System.Collections.Generic;

namespace CyveTo.Core.SAL.Requests
{
	public class BasicAuthRequest : BaseRequest
	{
		public string Username { get; set; }
		public string Password { get; set; }

		public BasicAuthRequest() : base()
		{
			UseAuthentication = true;
		}

		public override Dictionary<string, string> GetHeaders()
		{
			var headers = base.GetHeaders();
			// For example, user a with password b gives a:b and the header Basic YTpi.
			var value = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(Username + ":" + Password));
			headers.Add("Authorization", $"Basic {value}");
			return headers;
		}
	}
}
