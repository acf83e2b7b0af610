/*
 * Holds the shared Realm database handle that derived repositories reach through DB.
 */
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class RepositoryBase
    {

        protected IMobileRealmDatabase DB;

        public RepositoryBase (IMobileRealmDatabase db)
        {
            this.DB = db;
        }
    }
}
