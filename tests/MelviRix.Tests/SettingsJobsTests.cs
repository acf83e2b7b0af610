/*
 * Exercises the settings reached from the signed-in seafarer's main menu and side bar: app
 * language, privacy policy, PIN change and password change. Sign-in, side-bar taps, message lookup
 * and polling come from SignInJobsTests through the static using. VerifyPin passes PIN
 * verification and returns the list that chooses between replacing the PIN and replacing the
 * password, and Tap picks one of its rows by title. The alert checks count Alerts.Shown before
 * acting and wait for the count to grow, so alerts left over from earlier steps don't satisfy
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Models;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.ChangePinPasswordViewModels;
using MelviRix.ViewModels.MainMenuViewModels;
using MelviRix.ViewModels.SettingsViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.ChangePinPassword;
using MelviRix.Views.Settings;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;
using static MelviRix.Tests.SignInJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs P (language, privacy policy) and Q (change PIN, change password), from the seafarer's
    /// main menu and its side bar.
    /// </summary>
    public class SettingsJobsTests
    {
        [Fact]
        public void ChangeAppLanguage()
        {
            var app = SignIn();

            // The side bar lists no language entry; its command is run as the entry would.
            ((SideBarViewModel)app.Container.Resolve(typeof(SideBarViewModel))).LanguageCommand.Execute();
            app.WaitFor<SelectLanguageDashboard>();
            var language = app.ViewModel<SelectLanguageDashboardViewModel>();
            // The language is set by its name, then the update command applies it.
            language.ChosenLanguage = "Polish";
            language.UpdateLanguage.Execute();

            // Applying a language builds a new main menu. The first menu shown still matches `is
            // MainMenu`, so the wait asks for a different instance.
            app.WaitFor(p => p is MainMenu && p != app.ShownPages.First(s => s is MainMenu), "the main menu again");
            // The chosen language is read back from the settings, where the update stored it.
            Assert.Equal("Polish", ((ISettings)app.Container.Resolve(typeof(ISettings))).RetrieveUserLanguage());
        }

        [Fact]
        public void ReadPrivacyPolicy()
        {
            var app = SignIn();
            // Connectivity is restored in the finally block, so a failed wait still leaves later
            // tests online.
            CrossConnectivity.SetConnected(false);
            try
            {
                TapSideBar(app, "PRIVACY POLICY, T&Cs");
                Alerts.WaitFor(1);
            }
            finally
            {
                CrossConnectivity.SetConnected(true);
            }
            // The offline message is asserted after reconnecting; the same key is the one the
            // login shows when offline.
            Assert.Equal(Message(app, "MESSAGE_ERROR_010"), Alerts.Shown.Last());

            TapSideBar(app, "PRIVACY POLICY, T&Cs");
            var page = app.WaitFor<PrivacyPolicy>();
            // Online, the entry opens the policy page, whose WebView loads an address ending in
            // PrivacyPolicy.html.
            Assert.Contains(StartedApp.VisualElements(page).OfType<WebView>(), w => w.Source is UrlWebViewSource url && url.Url.EndsWith("PrivacyPolicy.html"));
        }

        [Fact]
        public void ChangePin()
        {
            var app = SignIn();
            var selection = VerifyPin(app);

            Tap(selection, "CHANGE PIN");
            app.WaitFor<ChangePin>();
            var change = app.ViewModel<ChangePinViewModel>();
            // The first submit should raise the alert count by one. That target is kept, so the
            // success alert can be counted from it.
            var refused = Alerts.Shown.Count + 1;
            // The first PIN is refused, which shows an alert and clears the field; the test
            // doesn't check which message.
            change.Pin = "654321";
            change.RePin = "654321";
            change.PinSubmitCommand.Execute();
            Alerts.WaitFor(refused);
            // The cleared Pin shows the refusal has been handled; typing before it could be wiped
            // by that clearing.
            Until(() => change.Pin == string.Empty);
            change.Pin = "963852";
            change.RePin = "963852";
            change.PinSubmitCommand.Execute();

            Alerts.WaitFor(refused + 1);
            Assert.Equal(Message(app, "MESSAGE_INFO_007"), Alerts.Shown.Last());
            // The new PIN is read back from storage, not just from the success alert.
            Assert.Equal("963852", ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).RetrievePIN());
        }

        [Fact]
        public void ChangePinInTheDeviceAccountStoreKeepsTheUser()
        {
            // This test runs against a new data folder, with no app started.
            TestServer.NewDataFolder();
            var storage = new PinStorage();
            // The arguments go in as applicant status, user ID, first name, last name and PIN, the
            // same order the assertion below reads them back.
            storage.SaveUserApplicant("True", Seafarer, "Maria", "Santos", SeafarerPin);

            // SavePin must report success and change only the PIN, leaving the ID, names and
            // applicant status as they were.
            Assert.True(storage.SavePin(Seafarer, "963852"));

            Assert.Equal(new[] { Seafarer, "963852", "Maria", "Santos", "True" },
                new[] { storage.RetrieveUserID(), storage.RetrievePIN(), storage.RetrieveFirstName(), storage.RetrieveLastName(), storage.RetrieveApplicantStatus() });
        }

        [Fact]
        public void ChangePassword()
        {
            // A second seeded account, with its own mobile, takes the password change.
            var app = SignIn("pedro.reyes@mail.example", "Mast#3344", "9175553344");
            var selection = VerifyPin(app);

            Tap(selection, "CHANGE PASSWORD");
            app.WaitFor<ChangePassword>();
            var change = app.ViewModel<ChangePasswordViewModel>();
            // The page keeps six characters of a password (StandardLengthPassword).
            var password = "Bow#" + new System.Random().Next(10, 100);
            // Each character is appended to both fields in turn, as typing would. The password is
            // "Bow#" plus two digits, six characters in all, for example "Bow#47".
            foreach (var c in password)
            {
                change.Password1 += c;
                change.Password2 += c;
            }
            var shown = Alerts.Shown.Count;
            change.PasswordSubmitCommand.Execute();
            Alerts.WaitFor(shown + 1);
            Assert.Equal(Message(app, "MESSAGE_INFO_008"), Alerts.Shown.Last());

            // A new app logs in with the changed password, and reaching UserPin shows the server
            // accepted it.
            var again = StartedApp.Start();
            var login = OpenLogin(again);
            login.Username = "pedro.reyes@mail.example";
            login.Password = password;
            login.btnLoginCommand.Execute();
            again.WaitFor<UserPin>();
        }

        /// <summary>Opens CHANGE PIN &amp; PASSWORD from the side bar and gives the current PIN.</summary>
        static ListView VerifyPin(StartedApp app)
        {
            TapSideBar(app, "CHANGE PIN & PASSWORD");
            app.WaitFor<PINVerification>();
            var verification = app.ViewModel<PINVerificationViewModel>();
            var shown = Alerts.Shown.Count;
            // A wrong PIN first shows MESSAGE_ERROR_004 and clears the field; the wait for the
            // clearing keeps it from wiping the right PIN typed next.
            verification.Pin = "111112";
            verification.PinSubmitCommand.Execute();
            Alerts.WaitFor(shown + 1);
            Assert.Equal(Message(app, "MESSAGE_ERROR_004"), Alerts.Shown.Last());
            Until(() => verification.Pin == string.Empty);

            verification.Pin = SeafarerPin;
            verification.PinSubmitCommand.Execute();
            // The right PIN leads to the selection page, whose single ListView is returned for
            // Tap.
            var page = app.WaitFor<ReplacePinPasswordSelection>();
            return StartedApp.VisualElements(page).OfType<ListView>().Single();
        }

        static void Tap(ListView list, string title)
        {
            var items = ((IEnumerable<ItemList>)list.ItemsSource).ToList();
            // The row is found by its title and tapped through the list, as a real tap would.
            // FindIndex gives -1 when no row has that title.
            list.NotifyRowTapped(items.FindIndex(i => i.Title == title), null);
        }
    }
}
