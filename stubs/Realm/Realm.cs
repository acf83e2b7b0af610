// Stand-in for Realm's Realms.Realm: an instance opened on a database kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Realms
{
    /// <summary>
    /// A handle on one in-memory database. Every instance opened with the same configuration path
    /// sees the same objects; disposing an instance keeps them. Changes are made inside Write and
    /// reach the subscribed queries when the write ends.
    /// </summary>
    public class Realm : IDisposable
    {
        private static readonly Dictionary<string, Database> Databases = new Dictionary<string, Database>();

        private readonly Database _db;
        private int _writeDepth;

        private Realm(Database db)
        {
            _db = db;
        }

        public static Realm GetInstance(RealmConfiguration config = null)
        {
            config = config ?? new RealmConfiguration();
            lock (Database.Sync)
            {
                if (!Databases.TryGetValue(config.DatabasePath, out var db))
                    Databases[config.DatabasePath] = db = new Database();
                return new Realm(db);
            }
        }

        /// <summary>
        /// A live query: each enumeration reads the objects stored at that moment.
        /// </summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            return new LiveObjects<T>(_db).AsQueryable();
        }

        public void Write(Action action)
        {
            _writeDepth++;
            try
            {
                action();
            }
            finally
            {
                _writeDepth--;
            }
            if (_writeDepth == 0)
                Notifications.Changed();
        }

        /// <summary>
        /// Stores obj and the unmanaged objects it links to. With update, an object whose primary
        /// key is already stored has its values copied onto the stored one, which is returned and
        /// which obj stands for from then on; without update that is an error.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            EnsureInWrite();
            lock (Database.Sync)
                return (T)AddObject(obj, update);
        }

        public void Remove(RealmObject obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            EnsureInWrite();
            lock (Database.Sync)
            {
                _db.Objects(obj.GetType()).Remove(obj);
                obj.Realm = null;
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            EnsureInWrite();
            lock (Database.Sync)
            {
                var list = _db.Objects(typeof(T));
                foreach (var o in list) o.Realm = null;
                list.Clear();
            }
        }

        /// <summary>
        /// Closing an instance keeps the database's objects for the next instance.
        /// </summary>
        public void Dispose()
        {
        }

        private void EnsureInWrite()
        {
            if (_writeDepth == 0)
                throw new InvalidOperationException("Cannot modify managed objects outside of a write transaction.");
        }

        private RealmObject AddObject(RealmObject obj, bool update)
        {
            if (obj.IsManaged) return obj;
            if (obj.StoredAs != null) return obj.StoredAs;
            var type = obj.GetType();
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.DeclaringType != typeof(RealmObject)).ToList();

            foreach (var link in properties.Where(p => typeof(RealmObject).IsAssignableFrom(p.PropertyType)))
            {
                var target = (RealmObject)link.GetValue(obj);
                if (target != null && !target.IsManaged)
                    link.SetValue(obj, AddObject(target, update));
            }

            var key = PrimaryKeyOf(type);
            var list = _db.Objects(type);
            if (key != null)
            {
                var value = key.GetValue(obj);
                var existing = list.FirstOrDefault(o => Equals(key.GetValue(o), value));
                if (existing != null)
                {
                    if (!update)
                        throw new InvalidOperationException("An object of type " + type.Name + " with primary key " + value + " already exists.");
                    foreach (var p in properties) p.SetValue(existing, p.GetValue(obj));
                    obj.StoredAs = existing;
                    return existing;
                }
            }

            list.Add(obj);
            obj.Realm = this;
            SetBacklinks(obj);
            return obj;
        }

        private void SetBacklinks(RealmObject obj)
        {
            foreach (var p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var backlink = p.GetCustomAttribute<BacklinkAttribute>();
                if (backlink == null || !p.PropertyType.IsGenericType) continue;
                var sourceType = p.PropertyType.GetGenericArguments()[0];
                var field = p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field == null) continue;
                var query = typeof(Realm).GetMethod(nameof(BacklinkQuery), BindingFlags.NonPublic | BindingFlags.Instance)
                    .MakeGenericMethod(sourceType)
                    .Invoke(this, new object[] { sourceType.GetProperty(backlink.Property), obj });
                field.SetValue(obj, query);
            }
        }

        private IQueryable<TSource> BacklinkQuery<TSource>(PropertyInfo link, RealmObject target) where TSource : RealmObject
        {
            return new LiveObjects<TSource>(_db).Where(o => ReferenceEquals(link.GetValue(o), target)).AsQueryable();
        }

        private static PropertyInfo PrimaryKeyOf(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
        }

        /// <summary>
        /// The objects of one database, by type.
        /// </summary>
        internal class Database
        {
            internal static readonly object Sync = new object();

            private readonly Dictionary<Type, List<RealmObject>> _objects = new Dictionary<Type, List<RealmObject>>();

            internal List<RealmObject> Objects(Type type)
            {
                if (!_objects.TryGetValue(type, out var list))
                    _objects[type] = list = new List<RealmObject>();
                return list;
            }
        }

        /// <summary>
        /// Enumerates a copy of the objects of one type as stored when enumeration starts.
        /// </summary>
        private class LiveObjects<T> : IEnumerable<T> where T : RealmObject
        {
            private readonly Database _db;

            internal LiveObjects(Database db)
            {
                _db = db;
            }

            public IEnumerator<T> GetEnumerator()
            {
                List<T> snapshot;
                lock (Database.Sync)
                    snapshot = _db.Objects(typeof(T)).Cast<T>().ToList();
                return snapshot.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
