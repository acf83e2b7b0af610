/*
 * An ObservableCollection that also carries a Key, filled from either a LINQ grouping or any
 * sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MelviRix.Common.CommonServices.Grouping
{
    public class GroupingService<K, T> : ObservableCollection<T>
    {
        public K Key { get; set; }

        /// <summary>
        /// The key comes from the parameter, not from group.Key, so the two can differ; items go
        /// through Items, so construction raises no change events.
        /// </summary>
        public GroupingService(K key, IGrouping<K, T> group)
        {
            Key = key;
            foreach (var item in group)
            {
                this.Items.Add(item);
            }
        }

        public GroupingService(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
            {
                this.Items.Add(item);
            }
        }
    }
}
