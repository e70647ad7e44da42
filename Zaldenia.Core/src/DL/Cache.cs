/*
 * Static shortcuts that forward each call unchanged to Modules.DataCache, so shared code needs no
 * module reference.
 */
using System.Collections.Generic;

namespace Zaldenia.Core.DL
{
    /// <summary>
    /// Static access to Modules.DataCache.
    /// </summary>
    public static class Cache
    {
        public static IEnumerable<T> GetItems<T>()
        {
            // Modules.DataCache is read again on every call, so these methods follow whichever
            // cache module is set at that moment.
            return Modules.DataCache.GetItems<T>();
        }

        public static void SaveItem<T>(T item)
        {
            Modules.DataCache.SaveItem(item);
        }

        public static void DeleteItem<T>(T item)
        {
            Modules.DataCache.DeleteItem(item);
        }

        public static void DeleteItems<T>(IEnumerable<T> items)
        {
            Modules.DataCache.DeleteItems(items);
        }

        public static void ClearCache()
        {
            Modules.DataCache.ClearCache();
        }
    }
}
