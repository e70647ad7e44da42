using System;
using System.Linq;
using System.Reflection;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Localization;
using Zaldenia.Core.ViewModels.Contracts;

namespace Zaldenia.Core.Common
{
    public static class Extensions
    {
        /// <summary>
        /// The loaded text of the key, or the key itself when there is none.
        /// </summary>
        public static string BaseTranslate(this string key)
        {
            return Translations.TryGet(key, out var text) ? text : key;
        }

        /// <summary>
        /// Writes its text into every string property of the target, and of its base classes, that
        /// has [Translate] or a name starting with T_. The key is the attribute's, else the one
        /// TranslationKey gives for the rest of the name. Private setters are written too.
        /// </summary>
        public static void InternalSetTranslations(this ITranslatable target)
        {
            var type = target.GetType();

            for (var declaring = type; declaring != null; declaring = declaring.BaseType)
            {
                foreach (var property in declaring.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var attribute = property.GetCustomAttribute<TranslateAttribute>();

                    if (property.PropertyType != typeof(string) || !property.CanWrite || (attribute == null && !property.Name.StartsWith("T_", StringComparison.Ordinal)))
                    {
                        continue;
                    }

                    property.SetValue(target, (attribute?.Key ?? TranslationKey(type, property.Name.Substring(2))).BaseTranslate());
                }
            }
        }

        /// <summary>
        /// The key by convention: the namespace part after "ViewModels", the class name without
        /// "ViewModel" and the name, joined with underscores. For example T_FirstName of
        /// CyveTo.Core.ViewModels.Auth.RegisterViewModel reads Auth_Register_FirstName.
        /// </summary>
        internal static string TranslationKey(Type type, string name)
        {
            var ns = type.Namespace ?? string.Empty;
            var index = ns.IndexOf(".ViewModels", StringComparison.Ordinal);
            var area = index < 0 ? string.Empty : ns.Substring(index + ".ViewModels".Length).TrimStart('.').Replace('.', '_');
            var className = type.Name.EndsWith("ViewModel", StringComparison.Ordinal) ? type.Name.Substring(0, type.Name.Length - "ViewModel".Length) : type.Name;

            return string.Join("_", new[] { area, className, name }.Where(i => i.Length > 0));
        }
    }
}
