// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: loads the application and
// passes the activity lifecycle on to it (start, sleep, resume, back button).
using System;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        enum State
        {
            None,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Restarted,
            Destroyed
        }

        Application _application;
        State _state;
        bool _started;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _state = State.Created;
        }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Platform.SetApplication(application, this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            var previous = _state;
            _state = State.Started;
            if (_application == null)
                return;
            if (!_started)
            {
                _started = true;
                Send("SendStart");
            }
            else if (previous == State.Restarted)
            {
                Send("SendResume");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _state = State.Resumed;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _state = State.Paused;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _state = State.Stopped;
            if (_application != null)
                Send("SendSleep");
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _state = State.Restarted;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _state = State.Destroyed;
        }

        public override void OnBackPressed()
        {
            if (Platform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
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
