// Stand-in for Mono.Android's Android.App: activities, the application context, services and their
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
        /// <summary>
        /// The application context.
        /// </summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Activity()
        {
            Intent = new Intent();
            // Records the app's assembly for package name, version and assets, a step Android
            // lacks; only the first activity outside this assembly and Xamarin ones sets it.
            if (GetType().Assembly != typeof(Activity).Assembly && !GetType().Assembly.GetName().Name.StartsWith("Xamarin."))
                PackageManager.AppAssembly = GetType().Assembly;
        }

        public Intent Intent { get; set; }

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public bool IsFinishing { get; private set; }


        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        internal void PerformCreate(Bundle icicle) => OnCreate(icicle);
        internal void PerformStart() => OnStart();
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

        public virtual void Finish()
        {
            // Only sets the flag; Android would go on to pause, stop and destroy the activity.
            IsFinishing = true;
        }

        /// <summary>
        /// Recreating runs the lifecycle again on this instance, from stop to resume.
        /// </summary>
        public virtual void Recreate()
        {
            // Android destroys this instance and creates a new one with saved state; here the same
            // instance restarts, with null state.
            OnPause();
            OnStop();
            OnDestroy();
            OnCreate(null);
            OnStart();
            OnResume();
        }
    }

    /// <summary>
    /// Calls an activity's lifecycle methods as the system does; the host of a headless app uses it.
    /// </summary>
    public class Instrumentation : Java.Lang.Object
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public virtual void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public virtual void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public virtual void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public virtual void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public virtual void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();
    }

    public abstract class Service : Context
    {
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
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }
}
