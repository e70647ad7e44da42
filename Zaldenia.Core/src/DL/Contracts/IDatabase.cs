using System.Collections.Generic;
using System.Reflection;

namespace Zaldenia.Core.DL.Contracts
{
    public interface IDatabase
    {
        IEnumerable<T> GetItems<T>();

        /// <summary>
        /// Inserts the item, or replaces the stored row with the same primary key.
        /// </summary>
        void SaveItem<T>(T item);
        void SaveItems<T>(IEnumerable<T> items);
        void DeleteItem<T>(T item);
        void DeleteItems<T>(IEnumerable<T> items);
        void ClearTable<T>();

        /// <summary>
        /// Drops the table and creates it again from the type, taking up changes to its columns.
        /// </summary>
        void RecreateTable<T>();

        /// <summary>
        /// Creates or updates a table for each entity class of the assembly.
        /// </summary>
        void CreateTables(Assembly assembly);
        void StartTransaction();
        void EndTransaction();
    }
}
