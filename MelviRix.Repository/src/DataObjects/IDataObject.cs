namespace MelviRix.Repository.DataObjects
{
    /// <summary>
    /// A stored SQLite row with a database-assigned Id.
    /// </summary>
    public interface IDataObject
    {
        int Id { get; set; }
    }
}
