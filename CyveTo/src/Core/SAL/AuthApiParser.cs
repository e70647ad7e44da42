/*
 * Signs a user in and registers new users, building request objects and passing them to the Post
 * and PostJson helpers inherited from BaseApiParser. Login sends the credentials as basic
 * authentication. Register sends the user as a JSON body without authentication.
 */
using Plugin.DeviceInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.BL;

namespace CyveTo.Core.SAL
{
	public class AuthApiParser : BaseApiParser<AuthApiParser>
	{
		public async Task<Token> Login(string email, string password)
		{
			var platform = CrossDeviceInfo.Current.Platform.ToString();
			// The request body carries a description that ends with the device's platform name.
			var loginRequest = new BasicAuthRequest
			{
				Endpoint = "token/basic",
				Username = email,
				Password = password,
				Body = new Dictionary<string, object>
				{
					{"Description", $"VISmaat {platform}"}
				}
			};

            return await Post<Token>(loginRequest);
		}

		public async Task<User> Register(User user)
		{
			var json = JsonConvert.SerializeObject(user);
			var request = new JsonRequest
			{
				Endpoint = "profile",
				UseAuthentication = false,
				Json = json
			};

			return await PostJson<User>(request);
		}
	}
}
