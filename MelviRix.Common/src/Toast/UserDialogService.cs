/*
 * Shows a toast through the user dialogs library, with an opaque light grey background and black
 * text, lasting 3000 milliseconds unless the caller passes another duration.
 */
using Acr.UserDialogs;
using System.Drawing;

namespace MelviRix.Common.Toast
{
    public class UserDialogService : IUserDialogService
    {
        public void Toast(string message, int milliseconds = 3000)
        {
            var toastConfig = new ToastConfig(message);
            toastConfig.SetDuration(milliseconds);
            toastConfig.SetBackgroundColor(System.Drawing.Color.FromArgb(255, 225, 225, 225));
            toastConfig.SetMessageTextColor(System.Drawing.Color.Black);
            UserDialogs.Instance.Toast(toastConfig);
        }
    }
}
