using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PCLStorage;
using SQLite;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL.Contracts;
using DatabaseConfigurationAttribute = Zaldenia.Core.Attributes.DatabaseConfigurationAttribute;
using IgnoreAttribute = Zaldenia.Core.Attributes.IgnoreAttribute;

namespace Zaldenia.Core.DL
{
    /// <summary>
    /// The database module: a SQLite file in the app's local storage, named by a
    /// DatabaseConfigurationAttribute in the core assembly (else after that assembly).
    /// </summary>
    public class Database : IModule, IDatabase
    {
        /// <summary>
        /// Raised with the entity type once rows of its table were written or removed.
        /// </summary>
        internal static event Action<Type> TableChanged;

        private readonly object _lock = new object();
        private SQLiteConnection _connection;

        public static void ClearTable<T>()
        {
            Modules.Database.ClearTable<T>();
        }

        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            var configuration = coreAssembly.DefinedTypes
                .Select(i => i.GetCustomAttribute<DatabaseConfigurationAttribute>())
                .FirstOrDefault(i => i != null)
                ?? new DatabaseConfigurationAttribute(coreAssembly.GetName().Name + ".db3", true);
            _connection = new SQLiteConnection(Path.Combine(FileSystem.Current.LocalStorage.Path, configuration.DatabaseName), configuration.StoreDateTimeAsTicks);
            CreateTables(coreAssembly);
            return true;
        }

        async Task<bool> IModule.TryUnload()
        {
            _connection.Close();
            return true;
        }

        public IEnumerable<T> GetItems<T>()
        {
            lock (_lock)
            {
                var map = Map(typeof(T));
                return _connection.Query(map, $"select * from \"{map.TableName}\"").Cast<T>().ToList();
            }
        }

        public void SaveItem<T>(T item)
        {
            SaveItems(new[] { item });
        }

        public void SaveItems<T>(IEnumerable<T> items)
        {
            var types = new HashSet<Type>();
            lock (_lock)
            {
                _connection.RunInTransaction(() =>
                {
                    foreach (var item in items)
                    {
                        // A row without a text key gets a new unique one.
                        var key = Map(item.GetType()).PK;
                        if (key?.ColumnType == typeof(string) && key.GetValue(item) == null)
                        {
                            key.SetValue(item, Guid.NewGuid().ToString());
                        }

                        _connection.InsertOrReplace(item);
                        types.Add(item.GetType());
                    }
                });
            }

            OnTablesChanged(types);
        }

        public void DeleteItem<T>(T item)
        {
            DeleteItems(new[] { item });
        }

        public void DeleteItems<T>(IEnumerable<T> items)
        {
            var types = new HashSet<Type>();
            lock (_lock)
            {
                _connection.RunInTransaction(() =>
                {
                    foreach (var item in items)
                    {
                        var map = Map(item.GetType());
                        _connection.Delete(map.PK.GetValue(item), map);
                        types.Add(item.GetType());
                    }
                });
            }

            OnTablesChanged(types);
        }

        void IDatabase.ClearTable<T>()
        {
            lock (_lock)
            {
                _connection.DeleteAll(Map(typeof(T)));
            }

            OnTablesChanged(new[] { typeof(T) });
        }

        public void RecreateTable<T>()
        {
            lock (_lock)
            {
                _connection.DropTable(Map(typeof(T)));
                _connection.CreateTable(typeof(T), CreateFlags.ImplicitPK);
            }

            OnTablesChanged(new[] { typeof(T) });
        }

        /// <summary>
        /// Every class implementing IEntity that is not abstract and not marked [Ignore], itself or
        /// through a base class.
        /// </summary>
        public void CreateTables(Assembly assembly)
        {
            var types = assembly.DefinedTypes
                .Where(i => i.IsClass && !i.IsAbstract && !i.ContainsGenericParameters
                    && typeof(IEntity).GetTypeInfo().IsAssignableFrom(i)
                    && i.GetCustomAttribute<IgnoreAttribute>(true) == null)
                .Select(i => i.AsType())
                .ToArray();
            lock (_lock)
            {
                _connection.CreateTables(CreateFlags.ImplicitPK, types);
            }
        }

        public void StartTransaction()
        {
            lock (_lock)
            {
                _connection.BeginTransaction();
            }
        }

        public void EndTransaction()
        {
            lock (_lock)
            {
                _connection.Commit();
            }
        }

        // Raised outside the lock, so a cache holding its own lock may read meanwhile.
        private static void OnTablesChanged(IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                TableChanged?.Invoke(type);
            }
        }

        /// <summary>
        /// sqlite-net knows only its own PrimaryKeyAttribute, not SQLite.Net's on an entity's Id,
        /// so a property named Id is taken as the primary key. sqlite-net keeps the first mapping
        /// of a type, so every call maps the type this way before using it.
        /// </summary>
        private TableMapping Map(Type type)
        {
            return _connection.GetMapping(type, CreateFlags.ImplicitPK);
        }
    }
}
