using System.Collections.Generic;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The methods declared by the type and then by each of its base types, public or not.
        /// </summary>
        public static IEnumerable<MethodInfo> GetAllMethods(this TypeInfo type)
        {
            for (var current = type; current != null; current = current.BaseType?.GetTypeInfo())
            {
                foreach (var method in current.DeclaredMethods)
                {
                    yield return method;
                }
            }
        }
    }
}
