/*
 * Authenticates the app against a CMS and keeps the reply in the database. A request built by
 * AuthenticationRequest is posted to the given URL, and the JSON reply is deserialized into the
 * runtime type from CmsUtils.GetAuthResponseType and saved. Because that type is only known at
 * runtime, the generic database and JSON methods are closed over it by reflection. The stored
 * record's ClientId is reused as the AppId on later requests, and its PublicKey is used by
 * SignRequest. IsAuthenticated lives only in memory: a successful Authenticate sets it, and
 * ResetAuthentication clears it and empties the table.
 */
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Newtonsoft.Json;
using PCLCrypto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.Authentication
{
    public class AuthenticationManager
    {
        public Zaldenia.Core.DL.Contracts.IDatabase Database => Zaldenia.Core.Modules.Database;
        /// <summary>
        /// Looks up the generic IDatabase.GetItems that takes no parameters and closes it over the
        /// runtime auth response type, once per instance.
        /// </summary>
        private System.Reflection.MethodInfo GetItemsMethod { get; } = typeof(Zaldenia.Core.DL.Contracts.IDatabase).GetMethods().FirstOrDefault(i => i.Name == "GetItems" && i.ContainsGenericParameters == true && i.GetParameters().Any() == false)
            .MakeGenericMethod(Zaldenia.Core.Common.CmsUtils.GetAuthResponseType());
        public bool IsAuthenticated { get; private set; }
        public string AuthenticationId { get; private set; }
        internal AuthenticationManager()
        {
        }

        private IAuthenticateResponse GetAuthenticateResponse()
        {
            // Reads every stored row of that type and takes the first, so an empty table gives
            // null.
            return (GetItemsMethod.Invoke(Database, new object[] { }) as IEnumerable).Cast<IAuthenticateResponse>().FirstOrDefault();
        }

        private Guid GetAuthenticationId()
        {
            // With nothing stored, a new random Guid is returned, so calls differ until a response
            // has been saved.
            return GetAuthenticateResponse()?.ClientId ?? Guid.NewGuid();
        }

        /// <summary>
        /// Asynchronously tries to get the authentication response
        /// </summary>
        /// <returns>The auth response.</returns>
	    public async Task<IAuthenticateResponse> GetAuthResponse()
        {
            // Checks the in-memory flag, not the table: a row saved by an earlier instance is not
            // returned until Authenticate succeeds on this one.
            if (IsAuthenticated)
            {
                return GetAuthenticateResponse();
            }
            throw new InvalidOperationException("Not authenticated....");
        }

        /// <summary>
        /// Asynchronous method to authenticate with Cms
        /// </summary>
        /// <returns>True if authentication was successful else false.</returns>
        /// <param name="url">URL.</param>
        public async Task<bool> Authenticate(string url)
        {
            return await Authenticate(url, new AuthenticationRequest());
        }

        public async Task<bool> Authenticate(string url, AuthenticationRequest authRequest)
        {
            try
            {

                // Replaces the AppId that the AuthenticationRequest constructor generated.
                authRequest.AppId = GetAuthenticationId().ToString();
                var jsonResponse = await Zaldenia.Core.SAL.Cms.ApiParser.PostString(url, JsonConvert.SerializeObject(authRequest));
                if (string.IsNullOrWhiteSpace(jsonResponse) == false)
                {
                    // Finds the single-parameter generic DeserializeObject and closes it over the
                    // runtime type; the later "as" cast gives null if the result is not an
                    // IAuthenticateResponse.
                    var methodInfo = typeof(JsonConvert).GetMethods().FirstOrDefault(i => i.Name == "DeserializeObject" && i.ContainsGenericParameters == true && i.GetParameters().Count() == 1)
                                                        .MakeGenericMethod(Zaldenia.Core.Common.CmsUtils.GetAuthResponseType());


                    var authenticateResponse = methodInfo.Invoke(null, new object[] { jsonResponse }) as IAuthenticateResponse;
                    if (authenticateResponse != null)
                    {
                        // we need to keep an internal link to it
                        var existing = GetAuthenticateResponse() ?? authenticateResponse;
                        // Copies the stored row's Internalid onto the new response before saving
                        // it; with no stored row, "existing" is the response itself and its own
                        // Internalid stays.
                        authenticateResponse.Internalid = existing.Internalid;
                        authenticateResponse.Save();
                        AuthenticationId = authenticateResponse.ClientId.ToString();
                        Zaldenia.Core.SAL.Cms.Debug($"[AuthenticationManager] Authenticated");
                        IsAuthenticated = true;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a network or JSON error, is logged and reported as false
                // rather than rethrown.
                Zaldenia.Core.SAL.Cms.Debug($"[{nameof(AuthenticationManager)}] {ex}");
                return false;
            }
            return false;
        }

        /// <summary>
        /// Asynchronous method to sign a request with the current authentication data
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="Request">HttpRequestMessage in JSON format</param>
        public async Task<string> SignRequest(string Request)
        {
            try
            {
                var Response = GetAuthenticateResponse();
                // Authenticates on demand only when nothing is stored, the flag is unset and an
                // authenticate URL is configured.
                if (Response == null && IsAuthenticated == false && string.IsNullOrWhiteSpace(Zaldenia.Core.SAL.Cms.Configuration.AuthenticateUrl) == false)
                {
                    if (await Authenticate(Zaldenia.Core.SAL.Cms.Configuration.AuthenticateUrl))
                    {
                        Response = GetAuthenticateResponse();
                    }
                }

                if (Response != null || IsAuthenticated == false)
                {
                    return await DoSignRequest(Request, Response.PublicKey);
                }

                throw new InvalidOperationException("Could not authenticate");
            }
            catch (Exception ex)
            {
                // Failures are logged, and the caller gets null instead of an exception.
                Zaldenia.Core.SAL.Cms.Debug($"[{nameof(AuthenticationManager)}] {ex}");
                return null;
            }
        }


        /// <summary>
        /// Signs the request.
        /// </summary>
        /// <returns>The sign request.</returns>
        /// <param name="Request">Request.</param>
        public async Task<string> DoSignRequest(string Request, string PublicKey)
        {
            // Encrypts the UTF-8 bytes of the request with RSA PKCS#1 v1.5, using the public key
            // decoded from a base64 X.509 SubjectPublicKeyInfo blob, and returns the result as
            // base64. PKCS#1 v1.5 limits the input to the key size minus 11 bytes, so a 2048-bit
            // key takes at most 245 bytes.
            var asymmetricKeyAlgorithmProvider = WinRTCrypto.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(AsymmetricAlgorithm.RsaPkcs1);
            var cryptographicKey = asymmetricKeyAlgorithmProvider.ImportPublicKey(Convert.FromBase64String(PublicKey), CryptographicPublicKeyBlobType.X509SubjectPublicKeyInfo);
            return Convert.ToBase64String(WinRTCrypto.CryptographicEngine.Encrypt(cryptographicKey, System.Text.Encoding.UTF8.GetBytes(Request)));

        }


        /// <summary>
        /// Asynchronously resets the authentication by clearing the stored AuthResponse database table
        /// </summary>
        public async Task ResetAuthentication()
        {
            // The flag is cleared first; emptying the table then makes GetAuthenticationId produce
            // fresh Guids.
            IsAuthenticated = false;
            var clearTableMethodInfo = typeof(Zaldenia.Core.DL.Contracts.IDatabase).GetMethod("ClearTable").MakeGenericMethod(Zaldenia.Core.Common.CmsUtils.GetAuthResponseType());
            clearTableMethodInfo.Invoke(Database, new object[] { });

        }
    }
}
