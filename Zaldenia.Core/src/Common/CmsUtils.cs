/*
 * Reflection helpers that resolve the server table name of a synced type and find the one type in
 * the loaded assemblies implementing each of the update, device-update and auth-response
 * contracts.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.SAL;
using System;
using System.Linq;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    internal static class CmsUtils
    {
        internal static string GetRedefinedTableNameByAttribute<T>()
        {
            try
            {
                // Inherited attributes count too, and any reflection failure falls through to the
                // default, so a type named Product with no attribute name yields "product".
                var attribute = typeof(T).GetTypeInfo().GetCustomAttributes(typeof(SyncableAttribute), true).FirstOrDefault() as SyncableAttribute;
                if (!string.IsNullOrWhiteSpace(attribute?.TableName))
                {
                    return attribute.TableName;
                }
            }
            catch { }

            return typeof(T).Name.ToLower();
        }

        public static Type GetUpdateTableType()
        {
            // SingleOrDefault returns null when no type matches and throws when more than one
            // does.
            return Cms
                    .Assemblies
                    .SelectMany(i => i.DefinedTypes)
                    .Where(i => i.GetInterfaces().Any(inter => inter == typeof(IUpdateEntity)))
                    .ToArray().SingleOrDefault();
        }

        public static Type GetUpdateDeviceTableType()
        {
            return Cms
                    .Assemblies
                    .SelectMany(i => i.DefinedTypes)
                    .Where(i => i.GetInterfaces().Any(inter => inter == typeof(IUpdateDeviceEntity))).SingleOrDefault();
        }

        public static Type GetAuthResponseType()
        {
            return Cms
                    .Assemblies
                    .SelectMany(i => i.DefinedTypes)
                    .Where(i => i.GetInterfaces().Any(inter => inter == typeof(IAuthenticateResponse))).SingleOrDefault();
        }
    }
}
