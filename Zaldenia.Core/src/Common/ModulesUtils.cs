using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    public static class ModulesUtils
    {
        /// <summary>
        /// The text of the assembly's embedded resource whose name ends with resourceName, or null
        /// when it has none.
        /// </summary>
        public static string GetEmbeddedResource(string resourceName, string assemblyFullName)
        {
            var assembly = Assembly.Load(new AssemblyName(assemblyFullName));
            var name = assembly.GetManifestResourceNames().FirstOrDefault(i => i.EndsWith(resourceName, StringComparison.Ordinal));

            if (name == null)
            {
                return null;
            }

            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
