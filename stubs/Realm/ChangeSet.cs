// Stand-in for Realm's Realms.ChangeSet and Realms.IRealmCollection<T>: what a notification hands over.
using System.Collections;
using System.Collections.Generic;

namespace Realms
{
    /// <summary>
    /// Indices of the objects deleted (in the previous results), inserted and modified (in the new
    /// results) by one write.
    /// </summary>
    public class ChangeSet
    {
        internal ChangeSet(int[] insertedIndices, int[] modifiedIndices, int[] deletedIndices)
        {
            InsertedIndices = insertedIndices;
            ModifiedIndices = modifiedIndices;
            DeletedIndices = deletedIndices;
        }

        public int[] InsertedIndices { get; }
        public int[] ModifiedIndices { get; }
        public int[] DeletedIndices { get; }
    }

    public interface IRealmCollection<out T> : IReadOnlyList<T>
    {
    }

    internal class RealmCollection<T> : IRealmCollection<T>
    {
        private readonly List<T> _items;

        internal RealmCollection(List<T> items)
        {
            _items = items;
        }

        public T this[int index] => _items[index];
        public int Count => _items.Count;
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
