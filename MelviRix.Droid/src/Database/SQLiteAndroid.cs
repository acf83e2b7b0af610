using MelviRix.Repository.Database.DaoMaster;

namespace MelviRix.Droid.Database
{
    /// <summary>
    /// The platform's SQLite connection source; nothing shared asks it for a connection.
    /// </summary>
    public class SQLiteAndroid : ISQLiteConnectionFactory
    {
    }
}
