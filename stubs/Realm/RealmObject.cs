// Stand-in for Realm's Realms.RealmObject: base of the objects a Realm stores.
using System.Runtime.CompilerServices;

namespace Realms
{
    public class RealmObject
    {
        /// <summary>
        /// The Realm that stores this object, or null while it is not managed.
        /// </summary>
        internal Realm Realm { get; set; }

        internal bool IsManaged => Realm != null;

        /// <summary>
        /// The stored object this one was added onto with update (same primary key); after that
        /// add the two stand for the same record, as Realm's object and its row do.
        /// </summary>
        internal RealmObject StoredAs { get; set; }

        internal RealmObject Record => StoredAs ?? this;

        /// <summary>
        /// Two objects are equal when they stand for the same record, as a query compares links.
        /// </summary>
        public override bool Equals(object obj) => obj is RealmObject other && ReferenceEquals(Record, other.Record);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(Record);

        public static bool operator ==(RealmObject left, RealmObject right) => ReferenceEquals(left?.Record, right?.Record);

        public static bool operator !=(RealmObject left, RealmObject right) => !(left == right);
    }
}
