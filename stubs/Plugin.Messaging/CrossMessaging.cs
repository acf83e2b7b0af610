// Stand-in for Plugin.Messaging.CrossMessaging (Xam.Plugins.Messaging): the phone dialer writes the call to the console.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        private static readonly MessagingImplementation Implementation = new MessagingImplementation();

        public static MessagingImplementation Current
        {
            get { return Implementation; }
        }
    }

    public class MessagingImplementation
    {
        private readonly PhoneDialer _phoneDialer = new PhoneDialer();

        public PhoneDialer PhoneDialer
        {
            get { return _phoneDialer; }
        }
    }

    public class PhoneDialer
    {
        /// <summary>
        /// Fixed true, where the plugin checks whether the device can place a call.
        /// </summary>
        public bool CanMakePhoneCall
        {
            get { return true; }
        }

        public void MakePhoneCall(string number, string name = null)
        {
            Console.WriteLine("[dialer] call " + number + (string.IsNullOrEmpty(name) ? string.Empty : " (" + name + ")"));
        }
    }
}
