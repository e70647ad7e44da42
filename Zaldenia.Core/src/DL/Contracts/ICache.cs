using System.Collections.Generic;

namespace Zaldenia.Core.DL.Contracts
{
    public interface ICache
    {
        IEnumerable<T> GetItems<T>();

        /// <summary>
        /// Saves the items; with replace set they take the place of every stored item of the type.
        /// </summary>
        void SaveItems<T>(IEnumerable<T> items, bool replace);
        void SaveItem<T>(T item);
        void DeleteItem<T>(T item);
        void DeleteItems<T>(IEnumerable<T> items);

        /// <summary>
        /// Forgets what is held in memory; the stored items stay.
        /// </summary>
        void ClearCache();
    }
}
