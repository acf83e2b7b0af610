using System;
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Managers.UserProfile;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs D1-D4: the seafarer's main menu, its notifications, the forced contact update and
    /// feedback to support.
    /// </summary>
    public class MainMenuJobsTests
    {
        internal const string SeafarerPin = "482915";

        /// <summary>
        /// The seafarer (Maria unless given) signs in with the password on a device that holds
        /// the PIN (as activation leaves it) and reaches the main menu.
        /// </summary>
        internal static StartedApp SignInToMainMenu(string username = "maria.santos@mail.example", string password = "Anchor#2024", string firstName = "Maria", string lastName = "Santos")
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser(username, firstName, lastName, SeafarerPin);
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<ViewModels.AuthorizationViewModels.Login.LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = username;
            login.Password = password;
            login.btnLoginCommand.Execute();
            // The menu may open a popup over itself at once (the forced contact update).
            app.WaitFor(p => app.ShownPages.Any(s => s is MainMenu), "MainMenu");
            return app;
        }

        /// <summary>Taps the main menu's tile that opens the given page.</summary>
        internal static void TapTile(StartedApp app, string page)
        {
            var tiles = StartedApp.VisualElements(app.WaitFor<MainMenu>()).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            var tile = tiles.First(m => m.Page == page);
            tile.NavigateCommand.Execute(tile.Page);
        }

        /// <summary>Taps the entry of the main menu's side bar (its first tab) with the given title.</summary>
        internal static void TapSideBar(StartedApp app, string title)
        {
            var menu = (MainMenuViewModel)app.WaitFor<MainMenu>().BindingContext;
            var items = StartedApp.VisualElements(menu.TabPages.First().TabContent).OfType<Xamarin.Forms.ListView>().First().ItemsSource.Cast<ItemList>();
            items.First(i => i.Title == title).ItemCommand.Execute();
        }

        [Fact]
        public void OpenSeafarerMainMenu()
        {
            var app = SignInToMainMenu();

            var menu = app.ViewModel<MainMenuViewModel>();
            Assert.Equal("Maria Santos", menu.DisplayName);
            Assert.Equal("Seafarer ID 100234", menu.DisplayID);
            var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            Assert.Equal(new[] { "PersonalDetails", "Payroll", "SeafarerSeaServiceMenuView", "DocumentList", "ConversationList" }.OrderBy(p => p),
                tiles.Select(t => t.Page).OrderBy(p => p));

            TapTile(app, "DocumentList");
            app.WaitFor(p => p.GetType().Name == "DocumentList", "DocumentList");
        }

        [Fact]
        public void SendFeedbackToSupport()
        {
            var app = SignInToMainMenu();

            TapSideBar(app, "SEND FEEDBACK");

            var conversation = (AddConversationViewModel)app.WaitFor(p => p.GetType().Name == "AddConversation", "AddConversation").BindingContext;
            app.WaitFor(p => conversation.Recipients?.Count > 0 && conversation.Subject == "User Feedback", "the feedback to support");
        }
    
        [Fact]
        public void SeeNotificationsAndOpenOne()
        {
            var app = SignInToMainMenu();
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
                return DateTime.UtcNow - since > TimeSpan.FromMilliseconds(500);
            }, "the alerts");
            Assert.Contains(menu.Notifications, n => n.NotificationId == "ACT03" && n.Count > 0);

            menu.NotificationPopupCommand.Execute();

            var popup = (NotificationPopupViewModel)app.WaitFor(p => p.GetType().Name == "NotificationPopup", "NotificationPopup").BindingContext;
            popup.NavigateToDetailCommand.Execute(popup.Notifications.First(n => n.NotificationId == "ACT03"));
            app.WaitFor(p => p.GetType().Name == "DocumentList", "DocumentList");
        }
    
        [Fact]
        public void CompleteForcedContactAndAddressUpdate()
        {
            // Jose's offices want him to confirm his contacts and address.
            var app = SignInToMainMenu("jose.reyes@mail.example", "Keel#3003", "Jose", "Reyes");
            var menu = app.ShownPages.Last(p => p is MainMenu);

            var force = (ForceContactUserInfoUpdatePopUpViewModel)app.WaitFor(p => p.GetType().Name == "ForceContactUserInfoUpdatePopUp", "the forced update").BindingContext;
            force.GoCommand.Execute();

            var contact = (ContactInformationEditViewModel)app.WaitFor(p => p.GetType().Name == "EditContactInformationView", "EditContactInformationView").BindingContext;
            app.WaitFor(p => contact.ContactInfo?.Email1 == "jose.reyes@mail.example" && !contact.IsBusy, "his contacts");
            contact.SaveCommand.Execute();

            var address = (EditAddressInformationViewModel)app.WaitFor(p => p.GetType().Name == "EditAddressInformation", "EditAddressInformation").BindingContext;
            app.WaitFor(p => address.StreetAddress == "7 Lacson Street" && address.SelectedClosestAirport != null && !address.IsBusy, "his address");
            address.SaveAddressCommand.Execute();

            Assert.Same(menu, app.WaitFor(p => p == menu, "the main menu again"));
            var manager = (IUserProfileManager)app.Container.Resolve(typeof(IUserProfileManager));
            Assert.False(StartedApp.Result(manager.CheckIfUserHasUpdatedContactAddressInformation()).Result);
        }
    }
}
