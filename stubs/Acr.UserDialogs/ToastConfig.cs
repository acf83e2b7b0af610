// Stand-in for Acr.UserDialogs.ToastConfig: the message and look of one toast.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Unlike the library's ToastConfig, this stub holds no position, icon or action.
    /// </summary>
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
            Duration = TimeSpan.FromSeconds(3);
        }

        public string Message { get; set; }

        public TimeSpan Duration { get; set; }

        public Color? BackgroundColor { get; set; }

        public Color? MessageTextColor { get; set; }

        public ToastConfig SetDuration(int millis)
        {
            Duration = TimeSpan.FromMilliseconds(millis);
            return this;
        }

        public ToastConfig SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            return this;
        }

        public ToastConfig SetMessageTextColor(Color color)
        {
            MessageTextColor = color;
            return this;
        }
    }
}
