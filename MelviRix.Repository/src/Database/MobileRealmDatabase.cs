/*
 * Every read and change goes through GetRealm with the one shared configuration, and every change
 * goes through Change, which wraps it in a write transaction. Inserts and updates both add with
 * update on, so an object whose primary key is already stored replaces it.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelviRix.Repository.Database
{
    /// <summary>
    /// Opens the database "MelviRix.realm" for each call. Reads return live queries or lists;
    /// each change runs in its own write and reports false when it fails.
    /// </summary>
    public class MobileRealmDatabase : IMobileRealmDatabase
    {
        public const string DatabaseName = "MelviRix.realm";

        private readonly RealmConfiguration _configuration = new RealmConfiguration(DatabaseName);

        public Realm GetRealm()
        {
            return Realm.GetInstance(_configuration);
        }

        public IQueryable<T> AsQueryable<T>() where T : RealmObject, new()
        {
            return GetRealm().All<T>();
        }

        public void DeleteAll<T>() where T : RealmObject, new()
        {
            Change(realm => realm.RemoveAll<T>());
        }

        public bool DeleteItem<T>(T entity) where T : RealmObject, new()
        {
            // Null reports false without opening the database.
            return entity != null && Change(realm => realm.Remove(entity));
        }

        public List<T> GetItemList<T>(Func<T, bool> predicate = null) where T : RealmObject, new()
        {
            // The predicate is a Func, so filtering runs in memory over all objects rather than as
            // a Realm query.
            IEnumerable<T> items = GetRealm().All<T>();
            return (predicate == null ? items : items.Where(predicate)).ToList();
        }

        public List<T> GetItemList<T, TValue>(Func<T, bool> predicate = null, Func<T, TValue> orderBy = null) where T : RealmObject, new()
        {
            var items = GetItemList(predicate);
            // Sorting also happens in memory, after filtering; without orderBy the list stays
            // unsorted.
            return orderBy == null ? items : items.OrderBy(orderBy).ToList();
        }

        public bool InsertItem<T>(T item) where T : RealmObject, new()
        {
            return item != null && Change(realm => realm.Add(item, true));
        }

        public bool InsertItems<T>(IEnumerable<T> list) where T : RealmObject, new()
        {
            // All items go in one write, so if any add throws none are kept and false is returned.
            return list != null && Change(realm =>
            {
                foreach (var item in list)
                    realm.Add(item, true);
            });
        }

        public bool UpdateItem<T>(T item) where T : RealmObject, new()
        {
            return item != null && Change(realm => realm.Add(item, true));
        }

        private bool Change(Action<Realm> change)
        {
            try
            {
                using (var realm = GetRealm())
                    realm.Write(() => change(realm));
                return true;
            }
            catch (Exception)
            {
                // Errors from opening the realm, starting the write or the change itself all come
                // back as false.
                return false;
            }
        }
    }
}
