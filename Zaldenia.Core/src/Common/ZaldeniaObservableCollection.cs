using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// An observable collection that can add many items with one Add notification.
    /// </summary>
    public class ZaldeniaObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Appends the items and raises one Add whose NewItems are the added items.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();

            var added = items.ToList();
            var index = Count;

            foreach (var item in added)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, index));
        }
    }
}
