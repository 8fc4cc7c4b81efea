/*
 * Overrides the five ObservableCollection mutation hooks so each base call runs inside
 * Caliburn.Micro's Execute.OnUIThread, where the base class raises its usual events. AddRange puts
 * a whole batch into the list and raises a single Reset notice, not one Add notice per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Data
{
    /// <summary>
    /// Observable collection that may be changed from worker threads: each change and its notices run on the UI thread.
    /// </summary>
    public class ContinuousCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // The input is read once on the calling thread, before dispatch. An empty input
            // returns without raising any notice.
            var list = items.ToList();
            if (list.Count == 0)
                return;
            Execute.OnUIThread(() =>
            {
                // This throws if a CollectionChanged handler is already changing the collection.
                CheckReentrancy();
                foreach (var item in list)
                    Items.Add(item);
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }

        protected override void InsertItem(int index, T item) => Execute.OnUIThread(() => base.InsertItem(index, item));

        protected override void RemoveItem(int index) => Execute.OnUIThread(() => base.RemoveItem(index));

        protected override void SetItem(int index, T item) => Execute.OnUIThread(() => base.SetItem(index, item));

        protected override void MoveItem(int oldIndex, int newIndex) => Execute.OnUIThread(() => base.MoveItem(oldIndex, newIndex));

        protected override void ClearItems() => Execute.OnUIThread(() => base.ClearItems());
    }
}
