// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: loads the application and
// passes the activity lifecycle on to it (start, sleep, back button).
using System;
using System.Reflection;
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application _application;
        bool _started;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Platform.SetApplication(application, this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application != null && !_started)
            {
                _started = true;
                Send("SendStart");
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application != null)
                Send("SendSleep");
        }

        public override void OnBackPressed()
        {
            if (Platform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }

        /// <summary>
        /// The application's lifecycle entry points are internal to Xamarin.Forms, which lets its
        /// platforms call them.
        /// </summary>
        void Send(string method)
        {
            var info = typeof(Application).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
            info?.Invoke(_application, null);
        }
    }
}
