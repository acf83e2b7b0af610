// Stand-in for Realm's Realms.RealmConfiguration: names the database a Realm opens.
namespace Realms
{
    public class RealmConfiguration
    {
        public RealmConfiguration(string optionalPath = null)
        {
            DatabasePath = string.IsNullOrEmpty(optionalPath) ? "default.realm" : optionalPath;
        }

        /// <summary>
        /// Instances opened with the same path share the same objects.
        /// </summary>
        internal string DatabasePath { get; }
    }
}
