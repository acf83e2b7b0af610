/*
 * Cold-starts the Android app through StartedApp and checks which pages it shows: login options
 * followed by the privacy statement for a new user, and the remembered-user page once a user has
 * been saved.
 */
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.Droid;
using MelviRix.Views.Authorization;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The cold start: MainActivity -> App -> SplashScreen -> LoginUserTypeOptions for a
    /// new user (with the privacy statement on first start), RememberedUser for a remembered one.
    /// </summary>
    public class StartTheAppTests
    {
        [Fact]
        public void StartTheAppAsNewUser()
        {
            var app = StartedApp.Start();

            app.WaitFor<PrivacyStatement>();
            Assert.Equal(new[] { "LoginUserTypeOptions", "PrivacyStatement" }, app.ShownPages.Select(p => p.GetType().Name));

            // A missing renderer or one bound to another element fails this check, so every
            // element on each shown page must have its own renderer.
            foreach (var page in app.ShownPages)
                Assert.All(StartedApp.VisualElements(page), e => Assert.Same(e, Platform.GetRenderer(e)?.Element));
            // At least one first-page element must use a renderer from the Android project's
            // assembly.
            Assert.Contains(StartedApp.VisualElements(app.ShownPages[0]),
                e => Platform.GetRenderer(e).GetType().Assembly == typeof(MainActivity).Assembly);
        }

        [Fact]
        public void StartTheAppAsRememberedUser()
        {
            var first = StartedApp.Start();
            first.WaitFor<PrivacyStatement>();
            ((IPinStorage)first.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", "1234");

            // Reusing the first run's data folder lets this start find the saved user.
            var again = StartedApp.Start(first.DataFolder);

            again.WaitFor<RememberedUser>();
        }
    }
}
