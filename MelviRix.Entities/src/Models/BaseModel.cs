/*
 * Base class that gives derived models a Username property.
 */
namespace MelviRix.Entities.Models
{
    public class BaseModel
    {
        public string Username { get; set; }
    }
}
