using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using DryIoc;
using MelviRix.Droid;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MelviRix.Tests
{
    /// <summary>
    /// The app started as the Android host starts it: the server stand-in running, a data folder
    /// (a fresh one unless given), the test's thread made the main thread, MainActivity taken
    /// through OnCreate, OnStart and OnResume. Gives the page shown, and runs the main thread's
    /// work while it waits for the pages the app moves to. One app runs at a time; starting
    /// another stops the one before, as a new process would.
    /// </summary>
    public sealed class StartedApp
    {
        static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);
        static StartedApp running;

        readonly Instrumentation instrumentation = new Instrumentation();

        StartedApp(string dataFolder)
        {
            DataFolder = dataFolder;
            Activity = new MainActivity();
        }

        public MainActivity Activity { get; }

        public string DataFolder { get; }

        /// <summary>The container the app registered its pages and services in.</summary>
        public IContainer Container => MainActivity.PlatformInitializer.Container;

        /// <summary>The page on top (a popup when one is shown).</summary>
        public Page CurrentPage => Platform.CurrentPage;

        /// <summary>Every page that has been on top since this start, in order.</summary>
        public IReadOnlyList<Page> ShownPages => Platform.ShownPages;

        /// <summary>Starts the app with no alert seen yet.</summary>
        public static StartedApp Start(string dataFolder = null)
        {
            Alerts.Clear();
            _ = TestServer.Address;
            // The app before goes to sleep (and saves its state) in its own data folder.
            running?.Stop();
            if (dataFolder == null)
                dataFolder = TestServer.NewDataFolder();
            else
                Environment.SetEnvironmentVariable("MELVIRIX_DATA", dataFolder);

            Looper.PrepareMainLooper();
            // A new process has no media viewer of the app before to return to (a static flag).
            MelviRix.Common.Common.AppSettings.NavigateToViewer = false;
            var app = new StartedApp(dataFolder);
            running = app;
            Platform.DialogAnswer = () => Prism.Services.PageDialogService.QueuedAnswers.TryDequeue(out var answer) ? answer : null;
            app.instrumentation.CallActivityOnCreate(app.Activity, null);
            app.instrumentation.CallActivityOnStart(app.Activity);
            app.instrumentation.CallActivityOnResume(app.Activity);
            return app;
        }

        /// <summary>Waits until a page of type TPage is on top, and gives it.</summary>
        public TPage WaitFor<TPage>(TimeSpan? timeout = null) where TPage : Page
        {
            return (TPage)WaitFor(page => page is TPage, typeof(TPage).Name, timeout);
        }

        /// <summary>Waits until the page on top is one the condition accepts, and gives it.</summary>
        public Page WaitFor(Func<Page, bool> condition, string what, TimeSpan? timeout = null)
        {
            Page page = null;
            if (!Looper.LoopUntil(() => (page = CurrentPage) != null && condition(page), timeout ?? DefaultTimeout))
                throw new TimeoutException($"{what} was not shown; shown: {string.Join(" > ", ShownPages.Select(p => p.GetType().Name))}.");
            return page;
        }

        /// <summary>Runs the main thread's work until the condition holds (what a page shows after its calls return).</summary>
        public static void Until(Func<bool> condition, string what = "condition", TimeSpan? timeout = null)
        {
            if (!Looper.LoopUntil(condition, timeout ?? DefaultTimeout))
                throw new TimeoutException(what + " did not happen.");
        }

        /// <summary>Runs the main thread's work for a while.</summary>
        public static void Idle(TimeSpan time) => Looper.LoopUntil(() => false, time);

        /// <summary>Runs the main thread's work until the task that it completes ends, and gives its result.</summary>
        public static T Result<T>(System.Threading.Tasks.Task<T> task)
        {
            Until(() => task.IsCompleted, "the call");
            return task.Result;
        }

        /// <summary>The view model of the page on top.</summary>
        public TViewModel ViewModel<TViewModel>() where TViewModel : class
        {
            return (TViewModel)CurrentPage?.BindingContext;
        }

        /// <summary>The visual elements of a page (itself, its content and the views of its list cells).</summary>
        public static IEnumerable<VisualElement> VisualElements(Element root)
        {
            if (root is VisualElement visual)
                yield return visual;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                foreach (var element in VisualElements(child))
                    yield return element;
            if (root is ITemplatedItemsView<Xamarin.Forms.Cell> items)
                foreach (var cell in items.TemplatedItems.OfType<ViewCell>().Where(c => c.View != null).ToList())
                    foreach (var element in VisualElements(cell.View))
                        yield return element;
        }

        void Stop()
        {
            instrumentation.CallActivityOnPause(Activity);
            instrumentation.CallActivityOnStop(Activity);
            instrumentation.CallActivityOnDestroy(Activity);
            // The popup stack belongs to the process, which a new start would not share.
            foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse())
                PopupNavigation.Instance.RemovePageAsync(popup, false).Wait();
        }
    }

    /// <summary>The message of each alert the app has shown since it started, in order (the platform answers them).</summary>
    public static class Alerts
    {
        static readonly List<Xamarin.Forms.Internals.AlertArguments> shown = new List<Xamarin.Forms.Internals.AlertArguments>();

        static Alerts()
        {
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(shown, Page.AlertSignalName, (page, alert) =>
            {
                lock (shown) shown.Add(alert);
            });
        }

        public static IReadOnlyList<string> Shown { get { lock (shown) return shown.Select(a => a.Message).ToList(); } }

        public static void Clear() { lock (shown) shown.Clear(); }

        /// <summary>Waits until the app has shown that many alerts and the user has answered them.</summary>
        public static void WaitFor(int count)
        {
            StartedApp.Until(() => { lock (shown) return shown.Count == count && shown.All(a => a.Result.Task.IsCompleted); });
        }

        /// <summary>Waits until the app has shown an alert with that message.</summary>
        public static void WaitFor(string message)
        {
            StartedApp.Until(() => Shown.Contains(message), "the alert \"" + message + "\"");
        }
    }
}
