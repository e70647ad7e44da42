/*
 * Adds lowercase page and pagesize query parameters after any base parameters. A base parameter
 * already named page or pagesize would make Add throw.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;

namespace CyveTo.Core.SAL.Requests
{
	public class ListRequest : BaseRequest
	{
		public int Page { get; set; }
		public int PageSize { get; set; }

		public override Dictionary<string, string> GetParameters()
		{
			var dictionary = base.GetParameters();
			dictionary.Add(nameof(Page).ToLower(), ValueToString(Page));
			dictionary.Add(nameof(PageSize).ToLower(), ValueToString(PageSize));
			return dictionary;
		}
	}
}
