/*
 * Supplies a nullable integer ID, starting as null, to every model that derives from it.
 */
namespace MelviRix.Models
{
    public class BaseModel
    {
        public int? ID { set; get; } = null;
    }
}
