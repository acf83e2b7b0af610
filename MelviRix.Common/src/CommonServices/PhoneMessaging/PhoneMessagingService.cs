/*
 * Opens the phone dialer for a number and picks the route by Device.RuntimePlatform: Android goes
 * through Plugin.Messaging's phone dialer, and iOS opens a tel: URI. Any other platform returns
 * false without doing anything.
 */
using System;
using Xamarin.Forms;
using Plugin.Messaging;

namespace MelviRix.Common.CommonServices.PhoneMessaging
{
    public class PhoneMessagingService : IPhoneMessagingService
    {
        public bool OpenDialer(string Number)
        {
            bool isSuccess = false;

            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    isSuccess = iOSDialer(Number);
                    break;
                case "Android":
                    isSuccess = AndroidDialer(Number);
                    break;
            }

            return isSuccess;
        }

        private bool AndroidDialer(string Number)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // Returns false without dialing when the plugin reports that the device cannot place
            // calls.
            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall(Number, null);
                return true;
            }

            return false;
        }

        private bool iOSDialer(string Number)
        {
            // Returns true as soon as the URI is handed off; whether a dialer actually opened is
            // not checked.
            Device.OpenUri(new System.Uri("tel:" + Number));

            return true;
        }

        public bool SendEmail(string Email)
        {
            return true;
        }

        public bool SendSMS(string PhoneNumber)
        {
            return true;
        }
    }
}
