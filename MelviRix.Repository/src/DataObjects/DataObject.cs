/*
 * SQLite-net base row whose Id the database assigns on insert.
 */
using SQLite;
namespace MelviRix.Repository.DataObjects
{
    public class DataObject : IDataObject
	{
		[PrimaryKey, AutoIncrement]
		public virtual int Id { get; set; }

    }
}
