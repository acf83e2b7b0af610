/*
 * Shows a message as either a long alert or a short alert.
 */
namespace MelviRix.Common.Toast
{
    public interface IToastService
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
