namespace MelviRix.Repository.Database.DaoMaster
{
    /// <summary>
    /// The platform's source of SQLite connections, registered by the platform project; nothing
    /// shared calls it.
    /// </summary>
    public interface ISQLiteConnectionFactory
    {
    }
}
