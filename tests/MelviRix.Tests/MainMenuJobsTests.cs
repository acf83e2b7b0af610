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
        /// Maria signs in with her password on a device that holds her PIN (as activation leaves
        /// it) and reaches the main menu.
        /// </summary>
        internal static StartedApp SignInToMainMenu()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", SeafarerPin);
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<ViewModels.AuthorizationViewModels.Login.LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "maria.santos@mail.example";
            login.Password = "Anchor#2024";
            login.btnLoginCommand.Execute();
            app.WaitFor<MainMenu>();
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
            app.WaitFor(p => conversation.Recipients?.Count > 0, "the support recipients");
            Assert.Equal("User Feedback", conversation.Subject);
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
    }
}
