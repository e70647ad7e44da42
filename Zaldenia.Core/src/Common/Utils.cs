using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;

namespace Zaldenia.Core.Common
{
    public static class Utils
    {
        private static readonly Regex Tag = new Regex(@"\[#[^\]]*?#\]");
        private static readonly Regex EmailAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Removes the [#NAME#] placeholders a template still holds.
        /// </summary>
        public static string CleanTags(string html)
        {
            return Tag.Replace(html, string.Empty);
        }

        /// <summary>
        /// True for one @ with text on both sides and a dot in the domain, no spaces; false for
        /// null.
        /// </summary>
        public static bool IsValidEmailAddress(string email)
        {
            return email != null && EmailAddress.IsMatch(email);
        }

        /// <summary>
        /// One item per enum value in declared order: the value's number as ListValue and the
        /// translation of its [Display] key, else of its name, as title.
        /// </summary>
        public static IEnumerable<BaseListItem> ConvertEnumToListItems(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(i => new BaseListItem
                {
                    ListValue = Convert.ToInt32(i.GetValue(null), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture),
                    ListDisplayTitle = (i.GetCustomAttribute<DisplayAttribute>()?.TranslationKey ?? i.Name).BaseTranslate()
                })
                .ToList();
        }
    }
}
