// Stand-in for Realm's Realms.RealmObject: base of the objects a Realm stores.
namespace Realms
{
    public class RealmObject
    {
        /// <summary>
        /// The Realm that stores this object, or null while it is not managed.
        /// </summary>
        public Realm Realm { get; internal set; }

        public bool IsManaged => Realm != null;
    }
}
