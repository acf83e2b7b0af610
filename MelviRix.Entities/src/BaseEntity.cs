/*
 * Message and status code inherited by the result types. StatusCode is -1 until something assigns
 * it.
 */
namespace MelviRix.Entities
{
    public class BaseEntity
    {
        public string Message { get; set; }
        public int StatusCode { get; set; } = -1;
    }
}
