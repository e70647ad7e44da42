/*
 * Describes one API call: endpoint, query parameters, headers, a form body or a raw body, and
 * whether to authenticate. Subclasses override the Get methods to add paging, headers or raw
 * content. The parser reads those methods rather than the properties. All values become strings
 * through ValueToString, which formats doubles with a fixed en-US culture.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Globalization;
using System.Net.Http.Headers;
using System.Collections.Generic;
using MoreLinq;

namespace CyveTo.Core.SAL.Requests
{
	public class BaseRequest
	{
		public string Endpoint { get; set; }
		public Dictionary<string, object> Parameters { get; set; }
		public Dictionary<string, object> Headers { get; set; }
		public Dictionary<string, object> Body { get; set; }
		public string BodyRaw { get; set; }
		public bool UseAuthentication { get; set; }
		protected CultureInfo CultureInfo;

		public BaseRequest()
		{
			// A fixed culture keeps a double such as 1.5 from becoming 1,5 on devices set to other
			// locales.
			CultureInfo = new CultureInfo("en-US");
		}

		public virtual Dictionary<string, string> GetParameters()
		{
			var parameters = new Dictionary<string, string>();
			if (Parameters == null)
				return parameters;

			Parameters.ForEach(p =>
			{
				parameters.Add(p.Key, ValueToString(p.Value));
			});
			return parameters;
		}

		public virtual Dictionary<string, string> GetHeaders()
		{
			var headers = new Dictionary<string, string>();
			if (Headers == null)
				return headers;

			Headers.ForEach(p =>
			{
				headers.Add(p.Key, ValueToString(p.Value));
			});
			return headers;
		}

		public virtual Dictionary<string, string> GetBody()
		{
			var body = new Dictionary<string, string>();
			if (Body == null)
				return body;

			Body.ForEach(p =>
			{
				body.Add(p.Key, ValueToString(p.Value));
			});
			return body;
		}

		public virtual string GetBodyRaw()
		{
			return BodyRaw;
		}

		public string GetParameterString()
		{
			Dictionary<string, string> parameters = GetParameters();
			if (parameters.Count <= 0)
				return string.Empty;

			var parameterString = string.Empty;
			foreach (var pair in parameters)
			{
				// The first key gets ? and later ones get &, giving for example
				// ?page=1&pagesize=5.
				string prefix = parameters.First().Key == pair.Key ? "?" : "&";
				parameterString += prefix + pair.Key + "=" + Uri.EscapeDataString(ValueToString(pair.Value));
			}
			return parameterString;
		}

		/// <summary>
		/// Booleans become lowercase true or false. Other types use their own ToString, and a null
		/// value throws at value.ToString().
		/// </summary>
		protected string ValueToString(object value)
		{
			var doubleVal = value as double?;
			if (doubleVal != null)
				return doubleVal.Value.ToString(CultureInfo);

			var boolVal = value as bool?;
			if (boolVal != null)
				return boolVal.Value.ToString().ToLower();

			var stringVal = value as string;
			if (stringVal != null)
				return stringVal;

			return value.ToString();
		}
	}
}
