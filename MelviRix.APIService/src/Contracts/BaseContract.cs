/*
 * Shared result base: StatusCode starts at -1 until set, and Message carries text.
 */
namespace MelviRix.APIService.Contracts
{
    public class BaseContract
    {
        public int StatusCode { get; set; } = -1;

        public string Message { get; set; }
    }
}
