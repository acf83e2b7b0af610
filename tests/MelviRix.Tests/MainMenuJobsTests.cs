/*
 * Covers what the main menu gives a seafarer: the name and ID header, the tiles, the side bar's
 * feedback entry, the notification bell, and a forced contact and address update that one account
 * must finish after signing in. TapTile and TapSideBar are internal so other test classes can tap
 * a tile by page name or a side bar entry by title. Pages are mostly matched in WaitFor predicates
 * by their type name. Their view models are read from BindingContext to run commands and to wait
 * for loaded data.
 */
using System;
using System.Linq;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.Views;
using MelviRix.Managers.UserProfile;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's main menu, its notifications, the forced contact update and
    /// feedback to support.
    /// </summary>
    public class MainMenuJobsTests
    {
        /// <summary>Taps the main menu's tile that opens the given page.</summary>
        internal static void TapTile(StartedApp app, string page)
        {
            // Single asserts that the menu has exactly one grid; the tiles are read from its
            // ItemsSource.
            var tiles = StartedApp.VisualElements(app.WaitFor<MainMenu>()).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            var tile = tiles.First(m => m.Page == page);
            tile.NavigateCommand.Execute(tile.Page);
        }

        /// <summary>Taps the entry of the main menu's side bar (its first tab) with the given title.</summary>
        internal static void TapSideBar(StartedApp app, string title)
        {
            var menu = (MainMenuViewModel)app.WaitFor<MainMenu>().BindingContext;
            // The side bar is the content of the menu's first tab, and the first ListView inside
            // it holds the entries.
            var items = StartedApp.VisualElements(menu.TabPages.First().TabContent).OfType<Xamarin.Forms.ListView>().First().ItemsSource.Cast<ItemList>();
            items.First(i => i.Title == title).ItemCommand.Execute();
        }

        [Fact]
        public void OpenSeafarerMainMenu()
        {
            var app = SeafarerSession.SignIn();

            var menu = app.ViewModel<MainMenuViewModel>();
            Assert.Equal("Maria Santos", menu.DisplayName);
            Assert.Equal("Seafarer ID 100234", menu.DisplayID);
            var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            // Both sides are sorted, so this compares the set of tile pages and ignores their
            // order.
            Assert.Equal(new[] { "PersonalDetails", "Payroll", "SeafarerSeaServiceMenuView", "DocumentList", "ConversationList" }.OrderBy(p => p),
                tiles.Select(t => t.Page).OrderBy(p => p));

            TapTile(app, "DocumentList");
            app.WaitFor(p => p.GetType().Name == "DocumentList", "DocumentList");
        }

        [Fact]
        public void SendFeedbackToSupport()
        {
            var app = SeafarerSession.SignIn();

            TapSideBar(app, "SEND FEEDBACK");

            var conversation = (AddConversationViewModel)app.WaitFor(p => p.GetType().Name == "AddConversation", "AddConversation").BindingContext;
            // The form counts as prepared for feedback once recipients have loaded and the subject
            // has been filled in; the null check covers the moment before Recipients is set.
            app.WaitFor(p => conversation.Recipients?.Count > 0 && conversation.Subject == "User Feedback", "the feedback to support");
        }
    
        [Fact]
        public void SeeNotificationsAndOpenOne()
        {
            var app = SeafarerSession.SignIn();
            var menu = app.ViewModel<MainMenuViewModel>();
            // The menu builds its alerts one after another; the bell is tapped once they are all in.
            int count = -1;
            var since = DateTime.UtcNow;
            app.WaitFor(p =>
            {
                if (menu.Notifications.Count != count)
                {
                    count = menu.Notifications.Count;
                    since = DateTime.UtcNow;
                }
                // True only once the count has stayed the same for more than 500 ms. For example,
                // counts 0, 2 and 5 arriving 200 ms apart keep restarting the timer until the last
                // one.
                return DateTime.UtcNow - since > TimeSpan.FromMilliseconds(500);
            }, "the alerts");
            Assert.Contains(menu.Notifications, n => n.NotificationId == "ACT03" && n.Count > 0);
            Assert.Contains(menu.Notifications, n => n.NotificationId == "ACT13" && n.Count == 1);

            menu.NotificationPopupCommand.Execute();

            var popup = (NotificationPopupViewModel)app.WaitFor(p => p.GetType().Name == "NotificationPopup", "NotificationPopup").BindingContext;
            // Opening the ACT03 alert's detail is expected to lead to the document list.
            popup.NavigateToDetailCommand.Execute(popup.Notifications.First(n => n.NotificationId == "ACT03"));
            app.WaitFor(p => p.GetType().Name == "DocumentList", "DocumentList");

            // Jose's first sign-in on another device (a new data folder): his bell holds none of Maria's alerts.
            var other = (MainMenuViewModel)SignInJobsTests.SignIn("jose.reyes@mail.example", "Keel#3003", "9175557788").ShownPages.OfType<MainMenu>().Last().BindingContext;
            StartedApp.Until(() => other.Notifications.Count > 0, "his alerts");
            // His alerts must not include the ACT03 alert the first account had.
            Assert.DoesNotContain(other.Notifications, n => n.NotificationId == "ACT03");
        }
    
        [Fact]
        public void CompleteForcedContactAndAddressUpdate()
        {
            // Jose's offices want him to confirm his contacts and address.
            var app = SeafarerSession.SignIn("jose.reyes@mail.example", "Keel#3003", "Jose", "Reyes");
            // The menu page is kept before the popup appears, so the test can later check that the
            // app came back to this same instance.
            var menu = app.ShownPages.Last(p => p is MainMenu);

            var force = (ForceContactUserInfoUpdatePopUpViewModel)app.WaitFor(p => p.GetType().Name == "ForceContactUserInfoUpdatePopUp", "the forced update").BindingContext;
            force.GoCommand.Execute();

            var contact = (ContactInformationEditViewModel)app.WaitFor(p => p.GetType().Name == "EditContactInformationView", "EditContactInformationView").BindingContext;
            // Saving waits until the contacts have loaded, which shows as the first e-mail field
            // being filled and IsBusy being false.
            app.WaitFor(p => contact.ContactInfo?.Email1 == "jose.reyes@mail.example" && !contact.IsBusy, "his contacts");
            contact.SaveCommand.Execute();

            var address = (EditAddressInformationViewModel)app.WaitFor(p => p.GetType().Name == "EditAddressInformation", "EditAddressInformation").BindingContext;
            // The address has loaded once the street is filled, an airport is selected and the
            // page is no longer busy.
            app.WaitFor(p => address.StreetAddress == "7 Lacson Street" && address.SelectedClosestAirport != null && !address.IsBusy, "his address");
            address.SaveAddressCommand.Execute();

            // After the address save the app must be back on the very same menu page.
            Assert.Same(menu, app.WaitFor(p => p == menu, "the main menu again"));
            var manager = (IUserProfileManager)app.Container.Resolve(typeof(IUserProfileManager));
            // StartedApp.Result waits for the task; after both saves the manager's check must
            // report false.
            Assert.False(StartedApp.Result(manager.CheckIfUserHasUpdatedContactAddressInformation()).Result);
        }
    }
}
