// Stand-in for Realm's Realms.CollectionExtensions.SubscribeForNotifications and its callback delegate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Realms
{
    public delegate void NotificationCallbackDelegate<in T>(IRealmCollection<T> sender, ChangeSet changes, Exception error);

    public static class CollectionExtensions
    {
        /// <summary>
        /// Calls back at once with the current results and no changes, then after every write that
        /// changes the results or the values of their objects, with the changes. Dispose the returned token to stop.
        /// As Realm does, the callbacks after a write come on the subscriber's thread: they are posted to its
        /// SynchronizationContext (on the app's main thread, the main looper's).
        /// </summary>
        public static IDisposable SubscribeForNotifications<T>(this IQueryable<T> results, NotificationCallbackDelegate<T> callback)
        {
            var subscription = new Subscription<T>(results, callback);
            Notifications.Add(subscription);
            subscription.Start();
            return subscription;
        }

        private class Subscription<T> : Notifications.ISubscription, IDisposable
        {
            private readonly IQueryable<T> _results;
            private readonly NotificationCallbackDelegate<T> _callback;
            private List<T> _last = new List<T>();
            private List<object[]> _lastValues = new List<object[]>();
            private readonly SynchronizationContext _context = SynchronizationContext.Current;

            internal Subscription(IQueryable<T> results, NotificationCallbackDelegate<T> callback)
            {
                _results = results;
                _callback = callback;
            }

            internal void Start()
            {
                _last = _results.ToList();
                _lastValues = _last.Select(ValuesOf).ToList();
                _callback(new RealmCollection<T>(_last), null, null);
            }

            public void Changed()
            {
                if (_context == null)
                    lock (this) Report();
                else
                    _context.Post(_ => { lock (this) Report(); }, null);
            }

            private void Report()
            {
                var current = _results.ToList();
                var values = current.Select(ValuesOf).ToList();
                var deleted = Enumerable.Range(0, _last.Count).Where(i => !current.Contains(_last[i])).ToArray();
                var inserted = Enumerable.Range(0, current.Count).Where(i => !_last.Contains(current[i])).ToArray();
                var changed = Enumerable.Range(0, current.Count)
                    .Where(i => _last.IndexOf(current[i]) is int j && j >= 0 && !_lastValues[j].SequenceEqual(values[i])).ToArray();
                var moved = deleted.Length == 0 && inserted.Length == 0 && !current.SequenceEqual(_last);
                _last = current;
                _lastValues = values;
                if (deleted.Length + inserted.Length + changed.Length == 0 && !moved) return;
                _callback(new RealmCollection<T>(current), new ChangeSet(inserted, changed, deleted), null);
            }

            public void Dispose()
            {
                Notifications.Remove(this);
            }

            /// <summary>
            /// The values of an object's stored properties, to tell which objects a write modified.
            /// </summary>
            private static object[] ValuesOf(T item)
            {
                if (!(item is RealmObject)) return new object[] { item };
                return item.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.DeclaringType != typeof(RealmObject))
                    .Select(p => p.GetValue(item)).ToArray();
            }
        }
    }

    /// <summary>
    /// The live subscriptions; each is told when a write ends.
    /// </summary>
    internal static class Notifications
    {
        internal interface ISubscription
        {
            void Changed();
        }

        private static readonly List<ISubscription> Subscriptions = new List<ISubscription>();

        internal static void Add(ISubscription subscription)
        {
            lock (Subscriptions) Subscriptions.Add(subscription);
        }

        internal static void Remove(ISubscription subscription)
        {
            lock (Subscriptions) Subscriptions.Remove(subscription);
        }

        internal static void Changed()
        {
            ISubscription[] current;
            lock (Subscriptions) current = Subscriptions.ToArray();
            foreach (var subscription in current)
                subscription.Changed();
        }
    }
}
