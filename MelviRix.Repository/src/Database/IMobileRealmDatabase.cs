/*
 * Defines the operations repositories use on the local Realm store: opening a Realm, querying,
 * reading filtered and ordered lists, and inserting, updating or deleting objects of one
 * RealmObject type.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelviRix.Repository.Database
{
    /// <summary>
    /// The app's local Realm database; every repository goes through it.
    /// </summary>
    public interface IMobileRealmDatabase
    {
        Realm GetRealm();
        IQueryable<T> AsQueryable<T>() where T : RealmObject, new();
        void DeleteAll<T>() where T : RealmObject, new();
        bool DeleteItem<T>(T entity) where T : RealmObject, new();
        /// <summary>
        /// The predicate and orderBy are plain delegates, not expression trees, so Realm cannot
        /// translate them into a query and they can only be applied to objects already read into
        /// memory.
        /// </summary>
        List<T> GetItemList<T>(Func<T, bool> predicate = null) where T : RealmObject, new();
        List<T> GetItemList<T, TValue>(Func<T, bool> predicate = null, Func<T, TValue> orderBy = null) where T : RealmObject, new();
        bool InsertItem<T>(T item) where T : RealmObject, new();
        bool InsertItems<T>(IEnumerable<T> list) where T : RealmObject, new();
        bool UpdateItem<T>(T item) where T : RealmObject, new();
    }
}
