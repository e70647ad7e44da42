/*
 * Serves reads of each entity type from an in-memory list filled on first request, and hands every
 * write to Modules.Database. Database raises TableChanged after writing, which drops that type's
 * list so the next read fetches fresh rows. The subscription lasts from construction until
 * TryUnload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core.DL.Contracts;

namespace Zaldenia.Core.DL
{
    /// <summary>
    /// The data cache module: keeps the items of each type read from Modules.Database in memory
    /// until its table changes. Writes go straight to the database.
    /// </summary>
    public class EntityCache : IModule, ICache
    {
        /// <summary>
        /// Keyed by the requested type T; each value is a List&lt;T&gt;, which the cast in GetItems
        /// relies on.
        /// </summary>
        private readonly Dictionary<Type, IList> _items = new Dictionary<Type, IList>();

        public EntityCache()
        {
            Database.TableChanged += Forget;
        }

        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            return true;
        }

        async Task<bool> IModule.TryUnload()
        {
            Database.TableChanged -= Forget;
            ClearCache();
            return true;
        }

        /// <summary>
        /// A copy of the items, so callers may enumerate while others write.
        /// </summary>
        public IEnumerable<T> GetItems<T>()
        {
            lock (_items)
            {
                if (!_items.TryGetValue(typeof(T), out var items))
                {
                    // The database is read while the lock is held, so concurrent first reads of a
                    // type query it only once.
                    _items[typeof(T)] = items = Modules.Database.GetItems<T>().ToList();
                }

                return ((List<T>)items).ToArray();
            }
        }

        public void SaveItems<T>(IEnumerable<T> items, bool replace)
        {
            if (replace)
            {
                // Clearing raises TableChanged for T, and saving raises it again for each saved
                // type, so the cached list is dropped.
                Modules.Database.ClearTable<T>();
            }

            Modules.Database.SaveItems(items);
        }

        public void SaveItem<T>(T item)
        {
            Modules.Database.SaveItem(item);
        }

        public void DeleteItem<T>(T item)
        {
            Modules.Database.DeleteItem(item);
        }

        public void DeleteItems<T>(IEnumerable<T> items)
        {
            Modules.Database.DeleteItems(items);
        }

        public void ClearCache()
        {
            lock (_items)
            {
                _items.Clear();
            }
        }

        private void Forget(Type type)
        {
            lock (_items)
            {
                _items.Remove(type);
            }
        }
    }
}
