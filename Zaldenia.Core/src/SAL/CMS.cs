/*
 * Loadable module that keeps the CMS sync state in static properties shared by ApiParser and
 * UpdateManager. Loading finds the configuration attribute, makes sure a database module exists
 * and creates tables. It then builds the parser, the update manager and the authentication
 * manager, and logs in. SyncCms authenticates if needed and runs the full table update inside a
 * database transaction, while SignRequest and PostString let other code talk to the server.
 * Unloading clears the shared state, so the static members are only usable between a successful
 * load and unload.
 */
using System;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Zaldenia.Core.DL;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Authentication;
using MoreLinq;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Zaldenia.Core.Exceptions;
using Zaldenia.Core.DL.Contracts;
using Zaldenia.Core.BL;

namespace Zaldenia.Core.SAL
{
    [Module(true)]
    public class Cms : IModule
    {
        internal static ApiParser ApiParser { get; private set; }
        internal static UpdateManager UpdateManager { get; private set; }
        internal static Assembly CoreAssembly { get; private set; }
        internal static CmsConfigurationAttribute Configuration { get; private set; }
        public static string DefaultQueryParameters { get; set; }
        internal static AuthenticationManager AuthManager { get; private set; }

        public static string AuthenticationId
        {
            get
            {
                // Null until loaded; after that, whatever the authentication manager holds.
                return AuthManager?.AuthenticationId;
            }
        }

        public static bool IsAuthenticated
        {
            get
            {
                return AuthManager?.IsAuthenticated ?? false;
            }
        }

        /// <summary>
        /// Looks first in the core assembly, then in the entry assembly, then in every loaded
        /// assembly, taking the first type that carries the attribute; throws if none has one.
        /// </summary>
        private CmsConfigurationAttribute GetConfiguration()
        {
            if (CoreAssembly != null)
            {
                var att = GetConfiguration(CoreAssembly);
                if (att != null)
                {
                    return att;
                }
            }

            if (Assembly.GetEntryAssembly() != null)
            {
                var att = GetConfiguration(Assembly.GetEntryAssembly());
                if (att != null)
                {
                    return att;
                }
            }

            var result = Modules.LoadedAssemblies.Select(GetConfiguration).FirstOrDefault(i => i != null);
            if (result == null)
            {
                throw new InvalidOperationException("Could not find Cms configuration attribute");
            }

            return result;
        }

        private CmsConfigurationAttribute GetConfiguration(Assembly assembly)
        {
            // The order of DefinedTypes decides which type wins if several carry the attribute.
            return assembly.DefinedTypes
                    .Where(i => i.CustomAttributes.Any())
                    .Select(i => i.GetCustomAttribute(typeof(CmsConfigurationAttribute)))
                    .FirstOrDefault(i => i != null)
                    as CmsConfigurationAttribute;
        }

        internal static void Debug(string input)
        {
            // Messages go to the configured LogOutput hook and, when present, to the debug module.
            Configuration?.LogOutput?.Invoke(input);

            if (Modules.Debug != null)
            {
                Modules.Debug.WriteLine(DebugEntity.New("[Cms] " + input));
            }
        }


        /// <summary>
        /// Loaded assemblies deduplicated by full name, with the core assembly appended last.
        /// </summary>
        internal static Assembly[] Assemblies =>
            Modules.LoadedAssemblies
                .DistinctBy(i => i.FullName)
                .Concat(new Assembly[] { CoreAssembly })
                .ToArray();

        private static void CheckCms()
        {
            // With authentication disabled, no authentication manager is needed.
            if (Configuration.DisableAuthentication)
            {
                return;
            }

            if (AuthManager == null)
            {
                throw new InvalidOperationException("[Cms] - Not loaded...");
            }
        }

        /// <summary>
        /// Disabled authentication counts as success without any server call.
        /// </summary>
        public static async Task<bool> Authenticate()
        {
            if (!Configuration.DisableAuthentication)
            {
                CheckCms();
                return await AuthManager.Authenticate(Configuration.AuthenticateUrl);
            }

            return true;
        }

        /// <summary>
        /// Logs in first if needed, then picks the signature. With authentication disabled, the
        /// request is only UTF-8 Base64 encoded, e.g. "abc" becomes "YWJj"; otherwise a configured
        /// SignRequestOverride takes precedence over the authentication manager.
        /// </summary>
        public static async Task<string> SignRequest(string request)
        {
            CheckCms();
            if (!AuthManager.IsAuthenticated && !Configuration.DisableAuthentication)
            {
                var result = await Authenticate();
                if (!result)
                {
                    throw new NotAuthenticatedException();
                }
            }

            if (Configuration.DisableAuthentication)
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(request));
            }

            if (Configuration?.SignRequestOverride != null)
            {
                return await Configuration?.SignRequestOverride?.Invoke(request);
            }

            return await AuthManager.SignRequest(request);
        }
        public static async Task<string> PostString(string endpoint, string data)
        {
            // The endpoint is relative to CmsUrl, e.g. "GetData/", and ApiParser leaves the
            // resulting absolute URL unprefixed.
            return await ApiParser.PostString(Configuration.CmsUrl + endpoint, data);
        }

        public static async Task SyncCms()
        {
            if (!AuthManager.IsAuthenticated && !Configuration.DisableAuthentication)
            {
                var result = await Authenticate();
                if (!result)
                {
                    throw new NotAuthenticatedException();
                }
            }

            Debug("[Cms][SyncCms] - Start");
            // UpdateApiByAttributes catches its own exceptions, so EndTransaction is reached even
            // when a table fetch fails.
            Modules.Database.StartTransaction();
            await UpdateManager.Update("", Configuration.ResetData);
            Modules.Database.EndTransaction();
            Debug("[Cms][SyncCms] - End");
        }

        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            // CoreAssembly must be set first because GetConfiguration searches it before anything
            // else.
            CoreAssembly = coreAssembly;
            Configuration = GetConfiguration();
            // A database module is loaded from the configured type only when none is present, and
            // loading fails if that does not succeed.
            var loadFailed = Modules.Database == null && Configuration.DatabaseType != null;
            if (loadFailed)
            {
                loadFailed = !await Modules.Load(coreAssembly, new Type[] { Configuration.DatabaseType });
            }

            if (loadFailed)
            {
                return false;
            }

            Modules.Database.CreateTables(GetType().Assembly);

            // The UpdateManager constructor reads Configuration, so it must come after
            // GetConfiguration.
            ApiParser = new ApiParser();
            UpdateManager = new UpdateManager();
            AuthManager = new AuthenticationManager();

            // The login result is not checked, so loading succeeds even when authentication fails.
            await Authenticate();

            return true;
        }

        async Task<bool> IModule.TryUnload()
        {
            // DefaultQueryParameters is not reset.
            CoreAssembly = null;
            Configuration = null;
            AuthManager = null;
            ApiParser = null;
            UpdateManager = null;
            return true;
        }
    }
}
