/*
 * Fetches table data from the CMS server and writes it into the local database and cache.
 * UpdateTable decides per type whether to sync. Date-stamped types take the incremental path, and
 * others are fetched when the update manager reports a newer server edit date or a reset is
 * requested. Each fetch posts the table name, raw or signed depending on configuration, to
 * GetData/ plus the authentication id. The JSON list reply is stored only when its error code is
 * one of the two accepted values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Zaldenia.Core.BL.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.SAL.BL;
using Zaldenia.Core.Exceptions;

namespace Zaldenia.Core.SAL
{
    public class ApiParser
    {
        internal ApiParser()
        {

        }

        /// <summary>
        /// Shorthand for an empty id and no reset.
        /// </summary>
        public virtual async Task<bool> UpdateTable<T>() where T : class, IEntity, new()
            => await UpdateTable<T>("");

        /// <summary>
        /// UpdateManager picks this two-parameter overload by reflection, so changing its
        /// parameters breaks that lookup.
        /// </summary>
        public virtual async Task<bool> UpdateTable<T>(string id, bool reset = false)
            where T : class, IEntity, new()
            => await UpdateAPIData<T>(id, reset);

        public virtual async Task<string> PostString(string url, string data)
        {
            try
            {
                // Query parameters are appended before the base URL is prefixed, so a relative
                // "GetData/x" becomes CmsUrl + "GetData/x" + DefaultQueryParameters.
                url += Cms.DefaultQueryParameters;
                Cms.Debug("[ApiParser] Posting to " + url + " - " + data);
                var stringContent = new StringContent(data, Encoding.UTF8, "application/json");
                // Absolute URLs, such as the ones Cms.PostString builds, are left alone; all
                // others get CmsUrl in front.
                url = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? url : Cms.Configuration.CmsUrl + url;
                HttpResponseMessage response;
                using (HttpClient httpClient = new HttpClient())
                {
                    response = await httpClient.PostAsync(url, stringContent);
                }

                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into an empty string instead of reaching the
                // caller.
                Cms.Debug("Error posting data to " + url + "\nEX:" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Requests the data of a table from the API without signing the request
        /// </summary>
        /// <param name="table">The name of the table to request</param>
        /// <returns></returns>
        private async Task<CmsListResponse<T>> UpdateUnEncryptedApiData<T>(string table) where T : IEntity, new()
        {
            Cms.Debug("[ApiParser] - Posting authenticationrequest with tablename " + table);

            // The table name is sent as a JSON string, and dates in the reply are read as ISO with
            // the nl-NL culture.
            return JsonConvert.DeserializeObject<CmsListResponse<T>>(await PostString("GetData/" + Cms.AuthenticationId, JsonConvert.SerializeObject(table)), new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                Culture = new CultureInfo("nl-NL")
            });
        }

        /// <summary>
        /// Requests the data of a table from the API with a signed request
        /// </summary>
        /// <param name="table">The name of the table to request</param>
        /// <returns></returns>
        private async Task<CmsListResponse<T>> UpdateEncryptedApiData<T>(string table) where T : IEntity, new()
        {
            // Does not try to log in itself; it throws straight away when no session exists.
            if (!Cms.IsAuthenticated)
            {
                Cms.Debug("[ApiParser] - Cannot sign request");
                throw new NotAuthenticatedException();
            }

            Cms.Debug("[ApiParser] - Posting authenticationrequest with tablename " + table);

            // The signed result, not the table name, becomes the JSON string body.
            string signedRequest = await Cms.SignRequest(table);

            return JsonConvert.DeserializeObject<CmsListResponse<T>>(await PostString("GetData/" + Cms.AuthenticationId, JsonConvert.SerializeObject(signedRequest)), new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                Culture = new CultureInfo("nl-NL")
            });
        }

        private void ParseListResponseResult<T>(CmsListResponse<T> response) where T : IEntity, new()
        {
            // Any other error code leaves the stored table untouched.
            if (response.Errorcode == "1000" || response.Errorcode == "1010")
            {
                Cms.Debug($"[{nameof(ApiParser)}] - Response count of type: {typeof(T).Name}: {response.List.Count}");
                // Clear out table first and insert new data
                if (Cms.Configuration.DropTableOnUpdate)
                {
                    // Recreating or clearing first means that rows missing from the reply are gone
                    // after the save, unlike on the incremental path.
                    Modules.Database.RecreateTable<T>();
                }
                else
                {
                    Modules.Database.ClearTable<T>();
                }

                // Passes true here and false on the incremental path.
                Modules.DataCache.SaveItems(response.List, true);
            }
        }

        /// <summary>
        /// ApiTables entries, keyed by lowercased class name, win over the SyncableAttribute name;
        /// with neither, the lowercased class name is used.
        /// </summary>
        private string GetRedefinedTableName<T>()
        {
            var tableName = typeof(T).Name.ToLower();
            if (Cms.Configuration.ApiTables.TryGetValue(tableName, out string redefined))
            {
                tableName = redefined;
            }
            else
            {
                tableName = CmsUtils.GetRedefinedTableNameByAttribute<T>();
            }

            return tableName;
        }

        protected virtual async Task<bool> UpdateAPIData<T>(string id, bool reset) where T : class, IEntity, new()
        {
            // The update manager is created while Cms loads, so calling this earlier throws.
            if (Cms.UpdateManager == null)
            {
                Cms.Debug("[UpdateManager] - not initialized");
                throw new InvalidOperationException("[UpdateManager] - not initialized");
            }

            var tableName = GetRedefinedTableName<T>();
            if (IsIncrementalUpdate<T>())
            {
                return await DoIncrementalUpdate<T>(tableName);
            }

            // When GetUpdateYesNo reports true, it has already stored the server edit date
            // locally, before any data is fetched here.
            var hasUpdate = Cms.UpdateManager.GetUpdateYesNo<T>();
            if (hasUpdate || reset)
            {
                if (Cms.Configuration.DisableAuthentication)
                {
                    var response = await UpdateUnEncryptedApiData<T>(tableName);
                    ParseListResponseResult(response);
                }
                else
                {
                    var response = await UpdateEncryptedApiData<T>(tableName);
                    ParseListResponseResult(response);
                }
            }
            // Reports whether the server had newer data, so a forced reset still returns false
            // when it did not.
            return hasUpdate;
        }

        /// <summary>
        /// Saves the rows the server returns over the stored ones, without clearing the table,
        /// when the change date says the table changed.
        /// </summary>
        private async Task<bool> DoIncrementalUpdate<T>(string tableName) where T : class, IEntity, new()
        {
            // Reset is not consulted here, so only a newer server edit date triggers a fetch.
            var hasUpdate = Cms.UpdateManager.GetUpdateYesNo<T>();
            if (hasUpdate)
            {
                var response = Cms.Configuration.DisableAuthentication
                    ? await UpdateUnEncryptedApiData<T>(tableName)
                    : await UpdateEncryptedApiData<T>(tableName);
                if (response.Errorcode == "1000" || response.Errorcode == "1010")
                {
                    Cms.Debug($"[{nameof(ApiParser)}] - Incremental count of type: {typeof(T).Name}: {response.List.Count}");
                    // Rows are saved without clearing the table, so stored rows that are absent
                    // from the reply remain.
                    Modules.DataCache.SaveItems(response.List, false);
                }
            }
            return hasUpdate;
        }

        private bool IsIncrementalUpdate<T>() where T : IEntity, new()
        {
            // False when the type has no SyncableAttribute.
            return typeof(T).GetTypeInfo().GetCustomAttribute<SyncableAttribute>()?.UpdateByDate ?? false;
        }
    }
}
