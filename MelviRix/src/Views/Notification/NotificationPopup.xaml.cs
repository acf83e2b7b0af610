using System;
using System.Globalization;
using MelviRix.Repository.DataObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPopup : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public NotificationPopup()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Shows a stored alert's message with its count in place of "{number}", as the notification
    /// manager words the latest alerts.
    /// </summary>
    public class NotificationMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var notification = value as NotificationDto;
            if (notification == null)
                return string.Empty;
            return (notification.Message ?? string.Empty).Replace("{number}", notification.Count.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
