/*
 * Generic base for the API client classes: each subclass gets one shared Instance and builds
 * requests that these helpers send, each over a new HttpClient. URLs join a fixed host, the
 * request endpoint and its query string, then pass through HostSetting.Apply. SetHeaders adds the
 * request's headers and, for authenticated requests, a token header. Every helper catches
 * exceptions and non-success statuses and returns null, default(T) or false, so a failed call
 * looks the same to callers as an empty result. Only the GET path retries, once; the POST, PUT and
 * DELETE helpers do not.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Zaldenia.Core.Common;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using CyveTo.Core.SAL.Requests;
using CyveTo.Core.Controllers;

namespace CyveTo.Core.SAL
{
    /// <summary>
    /// The self-referencing constraint lets Instance be typed as the subclass, so
    /// ApiParser.Instance is an ApiParser and not a base parser.
    /// </summary>
    public class BaseApiParser<TParser> where TParser : BaseApiParser<TParser>, new()
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each subclass has its
        /// own single instance.
        /// </summary>
        public static readonly TParser Instance = new TParser();

        /// <summary>
        /// Gives default(T) when Get returns null (a non-success status, or a failed retry) or when
        /// reading or deserializing the body throws.
        /// </summary>
        protected async Task<T> GetJson<T>(BaseRequest request)
        {
            try
            {
                var response = await Get(request);
                if (response == null)
                    return default(T);

                var responseContent = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(responseContent);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][GetJson][Error] Could not get API data: {ex}");
                return default(T);
            }
        }

        /// <summary>
        /// Reads the response body as raw bytes, as used for images; null on any failure.
        /// </summary>
        protected async Task<byte[]> GetBytes(BaseRequest request)
        {
            try
            {
                var response = await Get(request);
                if (response == null)
                    return null;

                return await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][GetBytes][Error] Could not get API data: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Returns the response body text unchanged; no Base64 conversion happens here.
        /// </summary>
        protected async Task<string> GetBase64(BaseRequest request)
        {
            try
            {
                var response = await Get(request);
                if (response == null)
                    return null;

                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][GetBytes][Error] Could not get API data: {ex}");
                return null;
            }
        }

        /// <summary>
        /// retry marks the second attempt; passing true on the recursive call stops the recursion
        /// after one extra request.
        /// </summary>
        private async Task<HttpResponseMessage> Get(BaseRequest request, bool retry = false)
        {
            try
            {
                // The string handed to HostSetting.Apply is the full URL, e.g. the host followed
                // by capture?page=1&pagesize=5.
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                // A new client for each call, so headers added by SetHeaders apply only to this
                // request.
                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);

                    var response = await client.GetAsync(url);
                    // A 406 waits one second and calls Get once more; a second 406 returns null.
                    if (response.StatusCode == System.Net.HttpStatusCode.NotAcceptable && !retry)
                    {
                        await Task.Delay(1000);
                        return await Get(request, true);
                    }

                    // Any other non-success status returns null at once, with no retry.
                    return response.IsSuccessStatusCode ? response : null;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][Get][Error] Could not get API data: {ex}");

                // Reports the exception and the URL to App Center Crashes before deciding whether
                // to retry.
                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][Get]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" }
                });

                // An exception on the first attempt waits 100 ms and tries once more; an exception
                // on the retry returns null. Counting the 406 path too, at most two requests are
                // sent.
                if (!retry)
                {
                    await Task.Delay(100);
                    return await Get(request, true);
                }
                return null;
            }
        }

        /// <summary>
        /// Public, unlike the other helpers. Sends the Body dictionary as form-urlencoded pairs
        /// taken from GetBody, and does not retry.
        /// </summary>
        public async Task<T> Post<T>(BaseRequest request)
        {
            try
            {
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                var content = new FormUrlEncodedContent(request.GetBody());

                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);

                    var response = await client.PostAsync(url, content);
                    // A non-success status gives default(T) without logging or reporting.
                    if (!response.IsSuccessStatusCode)
                        return default(T);

                    var responseContent = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][Post][Error] Could not post to API: {ex}");

                // The body is logged as key/value pairs joined by semicolons, in the form [name,
                // x];[age, 3].
                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][Post]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" },
                    { "body", string.Join(";", request.GetBody()) }
                });
                return default(T);
            }
        }

        /// <summary>
        /// Sends GetBodyRaw as a UTF-8 application/json body. For a JsonRequest that body is its
        /// Json property.
        /// </summary>
        protected async Task<T> PostJson<T>(BaseRequest request)
        {
            try
            {
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                var content = new StringContent(request.GetBodyRaw(), Encoding.UTF8, "application/json");

                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);

                    var response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode)
                        return default(T);

                    var responseContent = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][PostJson][Error] Could not post to API: {ex}");

                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][PostJson]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" },
                    { "body", request.GetBodyRaw() }
                });
                return default(T);
            }
        }

        /// <summary>
        /// Posts the raw body labelled image/jpeg. With a ByteRequest that body is the Base64 text
        /// of the bytes, not binary data.
        /// </summary>
        protected async Task<T> PostBytes<T>(BaseRequest request)
        {
            try
            {
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                var content = new StringContent(request.GetBodyRaw(), Encoding.UTF8, "image/jpeg");

                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);

                    var response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode)
                        return default(T);

                    var responseContent = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][PostBytes][Error] Could not post to API: {ex}");

                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][PostBytes]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" },
                });
                return default(T);
            }
        }

        /// <summary>
        /// Same flow as PostJson, but the request is sent with PUT.
        /// </summary>
        protected async Task<T> PutJson<T>(BaseRequest request)
        {
            try
            {
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                var content = new StringContent(request.GetBodyRaw(), Encoding.UTF8, "application/json");

                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);

                    var response = await client.PutAsync(url, content);
                    if (!response.IsSuccessStatusCode)
                        return default(T);

                    var responseContent = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][PutJson][Error] Could not post to API: {ex}");

                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][PutJson]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" },
                    { "body", request.GetBodyRaw() }
                });
                return default(T);
            }
        }

        /// <summary>
        /// True only for a success status; an exception or any other status gives false.
        /// </summary>
        protected async Task<bool> Delete(BaseRequest request)
        {
            try
            {
                var url = HostSetting.Apply($"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}");
                using (var client = new HttpClient())
                {
                    await SetHeaders(client, request);
                    var response = await client.DeleteAsync(url);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[BaseApiParser][Delete][Error] Could not post to API: {ex}");

                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "call", $"[BaseApiParser][Delete]" },
                    { "url", $"https://api.fishlog.example/{request.Endpoint}{request.GetParameterString()}" },
                });
                return false;
            }
        }

        /// <summary>
        /// Copies the request's headers without validation, so values such as a Basic Authorization
        /// header are sent exactly as built.
        /// </summary>
        private async Task SetHeaders(HttpClient client, BaseRequest request)
        {
            foreach (var pair in request.GetHeaders())
                client.DefaultRequestHeaders.TryAddWithoutValidation(pair.Key, pair.Value);

            // Reading the Authorization property parses any Authorization header already added, so
            // for a BasicAuthRequest the Basic header makes it non-null and the token step is
            // skipped.
            if (request.UseAuthentication && client.DefaultRequestHeaders.Authorization == null)
            {
                // Refreshes the token first when the current account is not logged in.
                if (!AccountController.Instance.CurrentAccount.IsLoggedIn)
                    await AccountController.Instance.RefreshToken();

                var token = AccountController.Instance.CurrentAccount.Token?.TokenKey;
                // Sent as token=<key>; when no token exists the interpolated null is empty, so the
                // header is just token=.
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", $"token={token}");
            }
        }
    }
}
