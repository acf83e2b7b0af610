// Stand-in for Realm's Realms.RealmObject: base of the objects a Realm stores.
namespace Realms
{
    public class RealmObject
    {
        /// <summary>
        /// The Realm that stores this object, or null while it is not managed.
        /// </summary>
        internal Realm Realm { get; set; }

        internal bool IsManaged => Realm != null;
    }
}
