// Stand-in for Mono.Android's Android.App: activities, the application, services and their
// manifest attributes; a host drives an activity's lifecycle through Instrumentation.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    public class Application : Context
    {
        static Application _current;
        static readonly object Gate = new object();

        public Application() { }

        /// <summary>
        /// The application context. One is made on first use when the host has not made its own.
        /// </summary>
        public static Context Context
        {
            get
            {
                lock (Gate)
                {
                    if (_current == null)
                        _current = new Application();
                    return _current;
                }
            }
        }

        internal static void SetCurrent(Application application)
        {
            lock (Gate)
                _current = application;
        }

        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        public Activity()
        {
            Intent = new Intent();
            if (GetType().Assembly != typeof(Activity).Assembly && !GetType().Assembly.GetName().Name.StartsWith("Xamarin."))
                PackageManager.AppAssembly = GetType().Assembly;
        }

        public Intent Intent { get; set; }

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public Application Application => (Application)ApplicationContext;

        public override Context ApplicationContext => Application.Context;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnRestart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
        }

        internal void PerformCreate(Bundle icicle) => OnCreate(icicle);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();

        public virtual void OnUserInteraction() { }

        /// <summary>
        /// With nothing else to go back to, back finishes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
            Resources.Configuration = newConfig;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted on the headless device.
            var results = new Permission[permissions.Length];
            OnRequestPermissionsResult(requestCode, permissions, results);
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>
        /// Recreating runs the lifecycle again on this instance, from stop to resume.
        /// </summary>
        public virtual void Recreate()
        {
            OnPause();
            OnStop();
            OnDestroy();
            IsDestroyed = false;
            OnCreate(null);
            OnStart();
            OnResume();
        }

        public void RunOnUiThread(Action action) => action();
    }

    /// <summary>
    /// Calls an activity's lifecycle methods as the system does; the host of a headless app uses it.
    /// </summary>
    public class Instrumentation : Java.Lang.Object
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public virtual void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public virtual void CallActivityOnRestart(Activity activity) => activity.PerformRestart();

        public virtual void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public virtual void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public virtual void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public virtual void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();

        public virtual void CallApplicationOnCreate(Application app)
        {
            Application.SetCurrent(app);
            app.OnCreate();
        }
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }

        public virtual void OnDestroy() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public int Priority { get; set; }
    }
}
