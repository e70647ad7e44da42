using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.DL.Contracts;

namespace Zaldenia.Core
{
    /// <summary>
    /// Loads the framework's modules and holds the services they provide.
    /// </summary>
    public static class Modules
    {
        private static readonly List<IModule> _modules = new List<IModule>();
        private static readonly List<Assembly> _assemblies = new List<Assembly>();

        public static IDatabase Database { get; private set; }
        public static ICache DataCache { get; private set; }
        public static IDebugModule Debug { get; private set; }

        /// <summary>
        /// The assemblies of the module types loaded so far.
        /// </summary>
        public static IEnumerable<Assembly> LoadedAssemblies => _assemblies.ToArray();

        /// <summary>
        /// True when the core assembly is a debug build.
        /// </summary>
        public static bool IsDebug { get; private set; }

        /// <summary>
        /// Creates each module type in turn and loads it with the core assembly; a database, cache
        /// or debug module becomes the one in use. A null type or a failed load makes the result
        /// false, and a type marked [Module(true)] that is already loaded is skipped.
        /// </summary>
        public static async Task<bool> Load(Assembly coreAssembly, Type[] moduleTypes)
        {
            IsDebug = coreAssembly?.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled ?? false;
            var result = true;
            foreach (var type in moduleTypes)
            {
                if (type == null)
                {
                    result = false;
                    continue;
                }

                if ((type.GetTypeInfo().GetCustomAttribute<ModuleAttribute>()?.SingleInstance ?? false) && _modules.Any(i => i.GetType() == type))
                {
                    continue;
                }

                // The module's assembly counts as loaded during TryLoad, so the module can find its
                // own types.
                if (!_assemblies.Contains(type.GetTypeInfo().Assembly))
                {
                    _assemblies.Add(type.GetTypeInfo().Assembly);
                }

                var module = (IModule)Activator.CreateInstance(type);
                if (!await module.TryLoad(coreAssembly))
                {
                    result = false;
                    continue;
                }

                _modules.Add(module);
                if (module is IDatabase database)
                {
                    Database = database;
                }

                if (module is ICache cache)
                {
                    DataCache = cache;
                }

                if (module is IDebugModule debug)
                {
                    Debug = debug;
                }
            }

            return result;
        }
    }
}
