/*
 * An ObservableCollection that adds or replaces many items with one round of notifications instead
 * of one per item. The add methods write straight into the protected Items list, which raises
 * nothing, then report Count, Item[] and a single Reset. The reset methods first clear Items the
 * same quiet way, so a full replacement also produces just one Reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MelviRix.Common.CommonServices.ObservableCollectionService
{
    public class SmartObservableCollection<T> : ObservableCollection<T>
    {
        public SmartObservableCollection() : base()
        {
        }

        public SmartObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public SmartObservableCollection(List<T> list) : base(list)
        {
        }

        public void AddRangeEnumerableCollection(IEnumerable<T> range)
        {
            foreach (var item in range)
            {
                Items.Add(item);
            }

            // Count and Item[] are the property names ObservableCollection itself reports; a Reset
            // tells bound views to reread everything, and it is raised even when range was empty.
            this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Same steps for a List argument; a null range throws when the foreach starts, before any
        /// item is added or event raised.
        /// </summary>
        public void AddRangeListCollection(List<T> range)
        {
            foreach (var item in range)
            {
                Items.Add(item);
            }

            this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ResetEnumerableCollection(IEnumerable<T> range)
        {
            this.Items.Clear();
            this.AddRangeEnumerableCollection(range);
        }

        public void ResetListCollection(List<T> range)
        {
            this.Items.Clear();
            this.AddRangeListCollection(range);
        }
    }
}
