// Stand-in for the Android system that hosts the app: creates MainActivity, runs it through the
// activity lifecycle, and prints the page the app shows, then each page it moves to.
using System;
using System.Threading;
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            Platform.PageShown += (sender, page) => Console.WriteLine("Page: " + Describe(page));

            // This thread is the app's main thread.
            Looper.PrepareMainLooper();
            var activity = new MelviRix.Droid.MainActivity();
            var instrumentation = new Instrumentation();
            instrumentation.CallActivityOnCreate(activity, null);
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);

            // The app runs until the user leaves it: here, until standard input closes.
            new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                Looper.MainLooper.Quit();
            }) { IsBackground = true }.Start();
            Looper.Loop();

            instrumentation.CallActivityOnPause(activity);
            instrumentation.CallActivityOnStop(activity);
            instrumentation.CallActivityOnDestroy(activity);
        }

        static string Describe(Page page)
        {
            var name = page.GetType().Name;
            return string.IsNullOrEmpty(page.Title) ? name : name + " (" + page.Title + ")";
        }
    }
}
