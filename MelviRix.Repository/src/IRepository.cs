/*
 * Contract for reading and writing one Realm object type: raw queries, list reads with optional
 * filter and ordering, inserts, updates and deletes.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelviRix.Repository
{
    /// <summary>
    /// Generic store for one Realm object type.
    /// </summary>
    public interface IRepository<T> where T : RealmObject, new()
    {
        Realm GetRealm();
        IQueryable<T> AsQueryable();
        void DeleteAll();
        bool DeleteItem(T entity);
        List<T> GetList();
        /// <summary>
        /// A call with no arguments binds to the parameterless GetList above, not to this
        /// overload's default predicate.
        /// </summary>
        List<T> GetList(Func<T, bool> predicate = null);
        List<T> GetList<TValue>(Func<T, bool> predicate = null, Func<T, TValue> orderBy = null);
        bool Insert(T item);
        bool InsertList(IEnumerable<T> list);
        bool Update(T item);
    }
}
