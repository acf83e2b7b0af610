/*
 * Shows a toast; if the caller leaves out the duration, the compiler fills in 3000 milliseconds at
 * the call site.
 */
namespace MelviRix.Common.Toast
{
    public interface IUserDialogService
    {
        void Toast(string message, int milliseconds = 3000);
    }
}
