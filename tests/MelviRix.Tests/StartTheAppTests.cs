using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.Droid;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Job A1, the cold start: MainActivity -> App -> SplashScreen -> LoginUserTypeOptions for a
    /// new user (with the privacy statement on first start), RememberedUser for a remembered one.
    /// </summary>
    public class StartTheAppTests
    {
        [Fact]
        public void StartTheAppAsNewUser()
        {
            var app = StartedApp.Start();

            app.WaitFor<PrivacyStatement>();
            var shown = app.ShownPages.Select(p => p.GetType().Name).ToList();
            Assert.Equal(new[] { "LoginUserTypeOptions", "PrivacyStatement" }, shown.Skip(shown.Count - 2));

            foreach (var page in app.ShownPages.Skip(shown.Count - 2))
            {
                var renderers = StartedApp.VisualElements(page).Select(e => (Element: e, Renderer: Platform.GetRenderer(e))).ToList();
                Assert.All(renderers, r => Assert.Same(r.Element, r.Renderer?.Element));
            }
            Assert.Contains(StartedApp.VisualElements(app.ShownPages[shown.Count - 2]),
                e => Platform.GetRenderer(e).GetType().Assembly == typeof(MainActivity).Assembly);
        }

        [Fact]
        public void StartTheAppAsRememberedUser()
        {
            var first = StartedApp.Start();
            first.WaitFor<PrivacyStatement>();
            ((IPinStorage)first.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", "1234");

            var again = StartedApp.Start(first.DataFolder);

            again.WaitFor<RememberedUser>();
        }
    }
}
