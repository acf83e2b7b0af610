using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Views.Authorization;
using Prism.Mvvm;
using UXDivers.Artina.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// After the start, every page SplashScreenViewModel registers for navigation is made as
    /// navigation makes it: from the container by its name (its XAML loads), with its view model
    /// from the container, and its elements get their renderers. The pages holding TabControl are
    /// refused by the licence check.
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
                    var page = (Page)app.Container.Resolve(typeof(object), name);
                    if (RefusedByLicence.Contains(name))
                    {
                        // A page that catches the refusal itself stays without its tab control.
                        if (!StartedApp.VisualElements(page).OfType<TabControl>().Any())
                            refused.Add(name);
                        continue;
                    }
                    if (ViewModelLocator.GetAutowireViewModel(page) == null)
                        ViewModelLocator.SetAutowireViewModel(page, true);
                    if (page.BindingContext == null && !RegisteredWithoutViewModel.Contains(name))
                        failures.Add(name + ": no view model");
                    // Each element gets the renderer the platform would make for it, handed the
                    // element; the page itself is not shown, as it has no navigation parameters.
                    var unrendered = StartedApp.VisualElements(page)
                        .Where(e => Platform.CreateRendererWithContext(e, app.Activity).Element != e).ToList();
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

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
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
