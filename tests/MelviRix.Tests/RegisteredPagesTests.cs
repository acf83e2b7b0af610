using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Views.Authorization;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// After the start, every page SplashScreenViewModel registers for navigation is made as
    /// navigation makes it: from the container by its name (its XAML loads), with its view model
    /// from the container, and shown (its elements get their renderers). The pages holding
    /// TabControl are refused by the licence check.
    /// </summary>
    public class RegisteredPagesTests
    {
        static readonly string[] RefusedByLicence = { "ApplicantMenu", "JobTabMenu" };
        static readonly string[] RegisteredWithoutViewModel = { "TestTabGrialPage" };

        [Fact]
        public void EveryRegisteredPageOpensWithItsViewModel()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();

            var names = typeof(App).Assembly.GetTypes()
                .Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract && app.Container.IsRegistered(typeof(object), t.Name))
                .Select(t => t.Name).Distinct().OrderBy(n => n).ToList();
            var refused = new List<string>();
            var failures = new List<string>();
            foreach (var name in names)
            {
                try
                {
                    var page = (Page)app.Container.Resolve(typeof(object), (object)name);
                    if (ViewModelLocator.GetAutowireViewModel(page) == null)
                        ViewModelLocator.SetAutowireViewModel(page, true);
                    if (page.BindingContext == null && !RegisteredWithoutViewModel.Contains(name))
                        failures.Add(name + ": no view model");
                    List<VisualElement> unrendered;
                    try
                    {
                        Platform.AddPopup(page);
                        unrendered = StartedApp.VisualElements(page).Where(e => Platform.GetRenderer(e)?.Element != e).ToList();
                    }
                    finally
                    {
                        Platform.RemovePopup(page);
                    }
                    if (unrendered.Count > 0)
                        failures.Add(name + ": no renderer for " + string.Join(", ", unrendered.Select(e => e.GetType().Name)));
                }
                catch (Exception e) when (Chain(e).Any(x => x.Message.Contains("is not licensed")))
                {
                    refused.Add(name);
                }
                catch (Exception e)
                {
                    failures.Add(name + ": " + e);
                }
            }

            Assert.Empty(failures);
            Assert.Equal(RefusedByLicence, refused);
            Assert.True(names.Count > 100, names.Count + " pages registered");
        }

        static IEnumerable<Exception> Chain(Exception e)
        {
            for (; e != null; e = e.InnerException)
                yield return e;
        }
    }
}
